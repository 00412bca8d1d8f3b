/*
 * Serializable struct for the controller settings sub-menu. A Menu_Ui_Button starts a bind by
 * setting isBindingKey and current_Menu_Ui_Button. Update then captures the next keyboard key and
 * either rebinds or opens the shared pop-up, whose accept button calls Rebind_Key. A struct gets
 * no Unity messages, so its owner has to call Update. Buttons and generic key slots are matched by
 * array index, and opening this tab first closes the graphic and audio sub-menus.
 */
using IxvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxvaVo
{
    [System.Serializable]
    public struct GameSetting_Controller_Menu_Panel : iMenu_Ui_Panel
    {
        [HideInInspector]
        public bool isBindingKey;
        
        public KeyCode SelectedKey;

        public GameObject _GameObject;
       
        public Menu_Ui_Button current_Menu_Ui_Button;
        
        public Button Panel_Button;

        [SerializeField]
        private Menu_Ui_Button[] menu_Ui_Keybind_Buttons;

        public Ability_Slot[] Gameplay_Keyboard_Generic_Action_Abilities_Keys;
        public Ability_Slot[] GamePlay_Keyboard_Music_Negation_Keys;
        public Slider MouseX_Sensitivity;
        public Slider MouseY_Sensitivity;

        public void Set_Default_Values()
        {
            Set_Key_Bind_Buttons();
        }
        /// <summary>
        /// Uses button index i to read the generic keys array, so each generic button must sit at
        /// its slot's position. The keys array must also be at least as long as the button array.
        /// </summary>
        void Set_Key_Bind_Buttons() {

            for (int i = 0; i < menu_Ui_Keybind_Buttons.Length; i++) {

                if (menu_Ui_Keybind_Buttons[i].keyBind_Ability_Category == KeyBind_Ability_Category.Generic) {
                    menu_Ui_Keybind_Buttons[i].binded_Key_Title_Text.text = Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].Activation_KeyCode.ToString();
                }
                

            }

        }
        
        public void onClick_OpenTab()
        {

            // Disabling the tab's own button marks it as open; escape re-enables it.
            Panel_Button.interactable = false;
            UiManager._Script._Settings_Menu_Panel.Graphic_SubMenu.onClick_Escape_Button();
            UiManager._Script._Settings_Menu_Panel.Audio_SubMenu.onClick_Escape_Button();
            // The parent's tab state is written through UiManager, because this struct holds no
            // reference to the panel that contains it.
            UiManager._Script._Settings_Menu_Panel.Sub_Menus = Settings_Menu_Panel.Settings_Menu_Sub_Menus.Controller;
            _GameObject.SetActive(true);
        }

        public void onClick_Escape_Button()
        {
            if (_GameObject.activeInHierarchy) {
                Panel_Button.interactable = true;
                _GameObject.SetActive(false);
            }
           
            Debug.Log("Closed Controller Setting Menu");

        }

        public void onClick_Back_Button()
        {
            
        }

        public void onClick_Next_Button()
        {

        }

        public void onMouseDrag(BaseEventData data)
        {

        }

        public void OnClick_Invert_Camera_X() {

        }
        public void OnClick_Invert_Camera_Y() {

        }

        /// <summary>
        /// While a bind is pending, the keyboard key that goes down becomes SelectedKey. As the
        /// overwrite check returns true, the pop-up then asks to confirm, and its confirmation
        /// rebinds.
        /// </summary>
        public void Update() {
            if (isBindingKey) {
                // Scans every KeyCode each frame. Codes below Mouse0 are keyboard keys, so mouse
                // and joystick buttons never bind. If several keys go down in one frame, the last
                // one in enum order wins.
                foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
                {
                    if (key != KeyCode.None && key < KeyCode.Mouse0 && Input.GetKeyDown(key))
                    {
                        SelectedKey = key;
                        isBindingKey = false;
                    }
                }

                // No key yet, so binding mode stays on and the scan repeats next frame.
                if (isBindingKey)
                {
                    return;
                }

                if (!Is_User_Attempting_To_Overwriting_An_Already_Existing_KeyBind())
                {
                    Rebind_Key();
                }
                else
                {
                    UiManager._Script.PopUp_Windows.objective = Game_Pop_Window_Objective.process_key_binding_status;
                    // objective is set before opening, so the pop-up's accept button knows to call
                    // Rebind_Key.
                    UiManager._Script.PopUp_Windows.onClick_OpenTab();
                }

            }
              
                    
        }

        bool Is_User_Attempting_To_Overwriting_An_Already_Existing_KeyBind()
        {
            // An empty generic array is only reported in the log.
            if(Gameplay_Keyboard_Generic_Action_Abilities_Keys.Length < 1)
            {
                Debug.Log("Add buttons to the keybind generic array in the inspector");
                return true;
            }
            
            return true;
        }

        /// <summary>
        /// A one-way swap. If SelectedKey already belongs to another generic slot, the current
        /// button's slot takes that key, the other slot is cleared to KeyCode.None, and both labels
        /// refresh. Example: slot 2 is being bound, slot 5 holds Q and the user presses Q, giving
        /// slot 2 = Q and slot 5 = None. If no other slot holds the key, nothing changes.
        /// </summary>
        public void Rebind_Key() {

           

            if (current_Menu_Ui_Button.keyBind_Ability_Category == KeyBind_Ability_Category.Generic)
            {

                for (int i = 0; i < Gameplay_Keyboard_Generic_Action_Abilities_Keys.Length; i++)
                {
                    
                    if (current_Menu_Ui_Button.keyBind_Ability_Category_Array_Index != i)
                    {
                        if (SelectedKey == Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].Activation_KeyCode)
                        {
                            
                            current_Menu_Ui_Button.binded_Key_Title_Text.text = Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].Activation_KeyCode.ToString();

                            Gameplay_Keyboard_Generic_Action_Abilities_Keys[current_Menu_Ui_Button.keyBind_Ability_Category_Array_Index].Activation_KeyCode = Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].Activation_KeyCode;

                            Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].Activation_KeyCode = KeyCode.None;


                            menu_Ui_Keybind_Buttons[i].binded_Key_Title_Text.text = Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].Activation_KeyCode.ToString();


                        }
                       
                    }

                }

               

            }

          

        }

        public void Apply_Key_To_AbilitySlot(string button_ability_Name) {


            if(button_ability_Name == Gameplay_Keyboard_Generic_Action_Abilities_Keys[0].name)
            {
               

            }

           
            
        }

        

    }
}
