using UnityEngine;

namespace WelbeVel.UI
{
    /// <summary>
    /// A menu of tabs, one shown at a time.
    /// </summary>
    public class UISwitchMenu : MonoBehaviour
    {
        #region Inspector
        public GameObject[] Tabs;
        #endregion

        public void SetSelection(int index)
        {
            for (int i = 0; i < Tabs.Length; i++)
            {
                Tabs[i].SetActive(i == index);
            }
        }
    }
}
