// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): a tree component that holds its shared variables
// by name. It runs no tree.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        private Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();

        public SharedVariable GetVariable(string name) => _variables.GetValueOrDefault(name);
        public void SetVariable(string name, SharedVariable value) => _variables[name] = value;

        internal override Component CloneTo(GameObject owner)
        {
            BehaviorTree copy = (BehaviorTree)base.CloneTo(owner);
            copy._variables = _variables.ToDictionary(pair => pair.Key, pair => pair.Value.Copy());
            return copy;
        }
    }

    public abstract class SharedVariable
    {
        internal SharedVariable Copy() => (SharedVariable)MemberwiseClone();
    }

    public class SharedTransform : SharedVariable
    {
        public Transform Value;
    }
}
