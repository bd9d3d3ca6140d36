using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    /// <summary>
    /// A menu registered under its name.
    /// </summary>
    [Serializable]
    public class MenuInfo
    {
        public string Name;
        public GameObject MenuRect;
    }

    public enum MessageType
    {
        /// <summary>
        /// A box with one button.
        /// </summary>
        Okay
    }

    /// <summary>
    /// Marks a field that holds the name of a registered menu.
    /// </summary>
    public class MenuNameAttribute : PropertyAttribute
    {
    }

    /// <summary>
    /// Opens the registered menus and shows the message box.
    /// </summary>
    public class MenuManager : Singleton<MenuManager>
    {
        #region Inspector
        public List<MenuInfo> Menus = new List<MenuInfo>();
        public GameObject MessageBoxRect;
        public Text MessageBoxTitle;
        public Text MessageBoxText;
        #endregion

        #region Fields
        private Action _onOkay;
        private Action _onCancel;
        #endregion

        /// <summary>
        /// Shows the menu of that name, closing the others when asked, and returns it.
        /// </summary>
        public MenuInfo OpenMenu(string menuName, bool closeOthers, bool show)
        {
            MenuInfo opened = Menus.Find(menu => menu.Name == menuName);
            foreach (MenuInfo menu in Menus)
            {
                if (menu == opened)
                {
                    menu.MenuRect.SetActive(show);
                }
                else if (closeOthers)
                {
                    menu.MenuRect.SetActive(false);
                }
            }
            return opened;
        }

        public void MessageBox(string text, string title, MessageType type, Action onOkay, Action onCancel)
        {
            MessageBoxTitle.text = title;
            MessageBoxText.text = text;
            _onOkay = onOkay;
            _onCancel = onCancel;
            MessageBoxRect.SetActive(true);
        }

        /// <summary>
        /// The box's Okay and Cancel buttons: closes it and runs the matching action.
        /// </summary>
        public void CloseMessageBox(bool okay)
        {
            Action action = okay ? _onOkay : _onCancel;
            _onOkay = null;
            _onCancel = null;
            MessageBoxRect.SetActive(false);
            action?.Invoke();
        }
    }
}
