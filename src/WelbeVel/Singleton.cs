using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// A behaviour whose Instance is the last T whose Awake ran.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = (T)this;
        }
    }
}
