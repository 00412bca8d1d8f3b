/*
 * Button component that routes pointer clicks to the shared UiManager according to its
 * MenuButtonType. Its actions are opening menus and settings tabs, quitting, starting a key bind,
 * confirming the pop-up and submitting a dialogue response. A key-bind click flags the controller
 * sub-menu and registers this button as the one to rebind. Leaving the button cancels the bind, so
 * the key must be pressed while the pointer is still over it. Disabled buttons ignore clicks.
 */
using IxvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaVo
{
    [DisallowMultipleComponent]
    public class Menu_Ui_Button : MonoBehaviour,IPointerClickHandler,IPointerExitHandler {

        public MenuButtonType Button_Type;
        public ToggleType Toggle_Type;
        public KeyBind_Ability_Category keyBind_Ability_Category;
        /// <summary>
        /// Position of this button's key slot within its category. Rebind_Key writes at this index,
        /// and the settings panel's label array must use the same order.
        /// </summary>
        public int keyBind_Ability_Category_Array_Index;

        public TMP_Text nameText;
        public TMP_Text popUpText;

        public TMP_Text binded_Key_Title_Text;

        /// <summary>
        /// Changed only by the two methods below; while true, clicks do nothing.
        /// </summary>
        private bool isDisable;
        public void Set_Interactive_False() {
            isDisable = true;
        }
        public void Set_Interactive_True() {
            isDisable = false;
        }
        public void OnPointerClick(PointerEventData eventData)
        {

            if (isDisable) {
            }
            else {
                switch (Button_Type)
                {
                    default: break;
                    case MenuButtonType.Undefined:
                        Debug.Log(gameObject.name + "Doesnt have a type assigned");
                        break;
                    case MenuButtonType.Escape_Menu:

                        UiManager._Script.OnEscape();
                        break;
                    case MenuButtonType.Quit_Application:
                        UiManager._Script.Quit_Application();
                        break;
                    case MenuButtonType.Opens_Settings_Content_Page:
                        UiManager._Script.Open_Or_Close_Settings_Menu();
                        break;
                    case MenuButtonType.Opens_GameBook_Content_Page:
                        UiManager._Script.Open_Or_Close_GameBook_Menu();
                        break;
                    case MenuButtonType.Opens_Settings_Ui_Controller_Content_Page:
                        // The Controller tab's OpenTab sets Sub_Menus itself, while the Graphic
                        // case below sets it here before opening.
                        UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.onClick_OpenTab();
                        break;
                    case MenuButtonType.Opens_Settings_Ui_Audio_Content_Page:
                        UiManager._Script._Settings_Menu_Panel.Audio_SubMenu.onClick_OpenTab();
                        break;
                    case MenuButtonType.Opens_Settings_Ui_Graphic_Content_Page:
                        UiManager._Script._Settings_Menu_Panel.Sub_Menus = Settings_Menu_Panel.Settings_Menu_Sub_Menus.Graphic;
                        UiManager._Script._Settings_Menu_Panel.Graphic_SubMenu.onClick_OpenTab();
                        
                        break;
                    case MenuButtonType.Opens_Settings_Ui_Advance_Content_Page:
                        // Advanced and Custom only record the chosen tab; no panel is opened here.
                        UiManager._Script._Settings_Menu_Panel.Sub_Menus = Settings_Menu_Panel.Settings_Menu_Sub_Menus.Advanced;
                        break;
                    case MenuButtonType.Opens_Settings_Ui_Custom_Content_Page:
                        UiManager._Script._Settings_Menu_Panel.Sub_Menus = Settings_Menu_Panel.Settings_Menu_Sub_Menus.Custom;
                        break;
                    case MenuButtonType.GameSetting_Controller_Menu_Panel_Key_Binding_Button:
                        popUpText.text = "Select the key you want to bind to this action";
                        // The controller sub-menu's Update polls isBindingKey each frame, and the
                        // stored button tells Rebind_Key which slot to change.
                        UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.isBindingKey = true;
                        UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.current_Menu_Ui_Button = this;

                        break;
                    case MenuButtonType.Pop_Up_Window_Confirmation_Accepted:

                        // The two objective checks are independent. show_tip just closes the
                        // pop-up; process_key_binding_status first rebinds with the key captured
                        // earlier, then closes.
                        if (UiManager._Script.PopUp_Windows.objective == Game_Pop_Window_Objective.show_tip) {
                            UiManager._Script.PopUp_Windows.PopUp_Windows_Panel.SetActive(false);
                        }
                        if (UiManager._Script.PopUp_Windows.objective == Game_Pop_Window_Objective.process_key_binding_status) {
                            UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.Rebind_Key();
                            UiManager._Script.PopUp_Windows.PopUp_Windows_Panel.SetActive(false);
                        }
                       
                        break;
                    case MenuButtonType.Apply_DeviceUser_Dialogue_Response:
                        // Dropdown index 0 counts as no choice. If either is unset, the pop-up
                        // opens with instructions in text entries 1 to 4 and nothing is locked.
                        if (UiManager._Script._Dialogue_Menu_Ui_Panel.alignmentSelection.value == 0 || UiManager._Script._Dialogue_Menu_Ui_Panel.alignment_Type_Selection.value == 0) {
                            UiManager._Script.PopUp_Windows.onClick_OpenTab();
                            UiManager._Script.PopUp_Windows.ReadMe_Prompt_Panel_TextLines[1].text ="To respond to your avatar,";
                            UiManager._Script.PopUp_Windows.ReadMe_Prompt_Panel_TextLines[2].text = "select an alignment," ;
                            UiManager._Script.PopUp_Windows.ReadMe_Prompt_Panel_TextLines[3].text =  "then select an alignment type,";
                            UiManager._Script.PopUp_Windows.ReadMe_Prompt_Panel_TextLines[4].text = "before clicking respond!";
                            return;
                        }
                        else {
                            // Locking both dropdowns and the respond button lets the response be
                            // sent once; the zone's first task is then marked complete.
                            UiManager._Script._Dialogue_Menu_Ui_Panel.alignmentSelection.interactable = false;
                            UiManager._Script._Dialogue_Menu_Ui_Panel.alignment_Type_Selection.interactable = false;
                            UiManager._Script._Dialogue_Menu_Ui_Panel.respond_Button.interactable = false;
                            Zone1Manager._Script.isTask1Complete = true;
                        }


                        break;
                       
                    case MenuButtonType.Opens_Feats_Paragon_Multi_Class_Page:
                      

                        break;

                }
            }
            

        }
        public void OnToggleClick() {
        // Only the full-screen toggle type does anything.
        if(Toggle_Type == ToggleType.Full_Screen) {
                UiManager._Script._Settings_Menu_Panel.Graphic_SubMenu.OnFullScreenToggle();
            }
        
        }

        /// <summary>
        /// Called by the event system when the pointer leaves the button; leaving cancels any
        /// pending key bind.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData) {
            // The binding state is shared, so leaving any button clears a bind even when a
            // different button started it.
            popUpText.text = "";
            UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.isBindingKey = false;
            UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.current_Menu_Ui_Button = null;
        }

    }
}
