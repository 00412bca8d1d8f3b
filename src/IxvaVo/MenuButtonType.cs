/*
 * Tags each menu button with the action it performs. Undefined is zero, which is the value of an
 * unset field. Unity saves enum fields as integers, so inserting or reordering members shifts
 * saved buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace IxvaVo
{
    public enum MenuButtonType{
   Undefined,
   Escape_Menu,
   Quit_Application,
   Opens_Settings_Content_Page,
   Opens_GameBook_Content_Page,
   Opens_Settings_Ui_Controller_Content_Page,
   Opens_Settings_Ui_Audio_Content_Page,
   Opens_Settings_Ui_Graphic_Content_Page,
   Opens_Settings_Ui_Advance_Content_Page,
   Opens_Settings_Ui_Custom_Content_Page,
   GameSetting_Controller_Menu_Panel_Key_Binding_Button,
   Pop_Up_Window_Confirmation_Accepted,
   Apply_DeviceUser_Dialogue_Response,
   Opens_Feats_Paragon_Multi_Class_Page,
  }
}
