using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Garage
{
    /// <summary>
    /// Shows one of its items at a time; live selectors are found by their object's name.
    /// </summary>
    public class ItemSelect<T> : MonoBehaviour where T : class
    {
        #region Inspector
        public List<T> Items = new List<T>();
        #endregion

        #region Fields
        private static readonly Dictionary<string, ItemSelect<T>> Selectors = new Dictionary<string, ItemSelect<T>>();

        public int CurrentIndex;

        public event Action OnItemChanged;
        #endregion

        public T CurrentItem
        {
            get { return CurrentIndex < Items.Count ? Items[CurrentIndex] : null; }
        }

        public static ItemSelect<T> GetInstance(string selectorName)
        {
            return Selectors.GetValueOrDefault(selectorName);
        }

        protected virtual void OnEnable()
        {
            Selectors[gameObject.name] = this;
        }

        protected virtual void OnDisable()
        {
            Selectors.Remove(gameObject.name);
        }

        /// <summary>
        /// Shows another item, as the garage's next and previous buttons do.
        /// </summary>
        public void ShowItem(int index)
        {
            CurrentIndex = index;
            OnItemChanged?.Invoke();
        }
    }
}
