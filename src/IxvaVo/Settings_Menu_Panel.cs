/*
 * Serializable struct for the settings window. It holds the controller, audio and graphic
 * sub-menus and a Sub_Menus value recording which tab is open. Escape toggles the window and
 * resets Sub_Menus to None either way, while back only hides it. Set_Default_Values initialises
 * the controller and graphic sub-menus, then hides the window.
 */
using IxvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaVo
{
    [System.Serializable]
    public struct Settings_Menu_Panel : iMenu_Ui_Panel
    {
        [HideInInspector]
        public Settings_Menu_Sub_Menus Sub_Menus;

        public GameObject _GameObject;

        /// <summary>
        /// Menu_Ui_Button and the sub-menus reach these through
        /// UiManager._Script._Settings_Menu_Panel. Going through that class reference changes the
        /// stored structs in place, not copies.
        /// </summary>
        public GameSetting_Controller_Menu_Panel Controller_SubMenu;
        public Game_Settings_Audio_Menu_Panel Audio_SubMenu;
        public Game_Settings_Graphic_Menu_Panel Graphic_SubMenu;

        public enum Settings_Menu_Sub_Menus {None = 0, Controller, Audio, Graphic, Advanced, Custom}

        public void Set_Default_Values() {

            Controller_SubMenu.Set_Default_Values();
            Graphic_SubMenu.Set_Default_Values();
            _GameObject.SetActive(false);
        }

        public void onClick_Back_Button()
        {
            
            if (_GameObject.activeInHierarchy)
            {
                _GameObject.SetActive(false);
            }
        }

        public void onClick_Escape_Button()
        {
            if (_GameObject.activeInHierarchy)
            {
                _GameObject.SetActive(false);
                Sub_Menus = Settings_Menu_Sub_Menus.None;
            }
            else
            {
                Sub_Menus = Settings_Menu_Sub_Menus.None;
                Sub_Menus = Settings_Menu_Sub_Menus.None;
                _GameObject.SetActive(true);
            }

        }

        public void onClick_Next_Button()
        {

        }
        public void onClick_OpenTab()
        {

        }

        public void OnApplySetting() {
            
        }
        public void onMouseDrag(BaseEventData data)
        {
           


        }
    }
}
