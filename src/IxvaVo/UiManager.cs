using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvoLor.Utility;

namespace IxvaVo
{
    /// <summary>
    /// Singleton UI controller that keeps ActiveUiElements as a stack of open menus, with the last
    /// entry on top, and keeps cursor visibility tied to whether that stack is empty.
    /// </summary>
    public class UiManager : MonoBehaviour
    {
        public static UiManager _Script;

        [ReadOnly_Utility]
        [SerializeField] private bool isInBuildMode;

        public Canvas canvas;

        public MouseCursor _Mouse_Cursor;

        public Main_Menu_Panel _Main_Menu_Panel;
        public Character_Inspector_Menu_Ui_Panel _Character_Inspector_Menu_Ui_Panel;
        public Feat_Menu_Ui_Panel _Feat_Menu_Panel;
        public Abilities_Menu_Ui_Panel _Abilities_Menu_Ui_Panel;
        public Inventory_Ui_Panel _Inventory_Ui_Panel;
        public Game_Book_Menu_Ui_Panel _Game_Book_Menu_Ui_Panel;
        public DungeonMaster_Menu_Ui_Panel _DungeonMaster_Menu_Ui_Panel;
        public Dialogue_Ui_Panel _Dialogue_Menu_Ui_Panel;
        public Settings_Menu_Panel _Settings_Menu_Panel;
        public HealthCanvas _HealthCanvas;
        public Game_PopUp_Windows PopUp_Windows;

        [ReadOnly_Utility]
        public Text_AutoTyper _AutoTyper;

        // Ui Names Enumerated.
        public enum MenuNames
        {
            Main_Menu_Home_Page,
            Character_Inspector_Menu,
            Feat_Menu,
            Abilities_Menu,
            Inventory_Menu,
            Game_Book_Menu,
            DungeonMaster_Menu,

            Settings,
            Settings_Controller_SubMenu,
            Settings_Audio_SubMenu,
            Settings_Graphics_SubMenu,
            Settings_Advance_SubMenu,
            Settings_Custom_SubMenu,

            Dialogue_Ui_Menu
        }

        // All menus enums added to this list are currently active and open, the alst element added automatically takes precidence insofare as closing menus instead of having to close all menus at the same time.
        public readonly List<MenuNames> ActiveUiElements = new List<MenuNames>();

        private bool lockMouseCursor;

        /// <summary>
        /// The first instance is kept in _Script; a second instance destroys itself.
        /// </summary>
        private void OnEnable()
        {
            if (_Script == null)
            {
                _Script = this;
            }
            else if (_Script != this)
            {
                Destroy(this);
            }
        }

        // << CALLED IN GameWorld :: Start >>
        public void _Start()
        {
            if (_AutoTyper == null)
            {
                _AutoTyper = GetComponent<Text_AutoTyper>();
            }

            // A live LoginClient instance forces build mode on, and nothing here ever sets it back
            // to false.
            if (LoginClient._Script != null && !isInBuildMode)
            {
                isInBuildMode = true;
            }

            _Mouse_Cursor.Set_Default_Values();
            if (Application.isFocused)
            {
                _Mouse_Cursor.Hide_Mouse_Curser();
            }

            // Calling the escape handler on a main menu that is already active toggles it shut, so
            // the game starts with no menu showing, matching the list cleared just below.
            if (_Main_Menu_Panel.MainMenuPanel.activeInHierarchy)
            {
                _Main_Menu_Panel.onClick_Escape_Button();
            }

            // The list is emptied without closing panels, so it only has to agree with what is on
            // screen after the main menu toggle above.
            if (ActiveUiElements.Count > 0)
            {
                ActiveUiElements.Clear();
            }

            // Setup Settings SubMenu
            _Settings_Menu_Panel.Set_Default_Values();
            // The listeners drop the toggle and dropdown values, so the graphics submenu reads the
            // current state from its controls itself.
            _Settings_Menu_Panel.Graphic_SubMenu.fullscreenToggle.onValueChanged.AddListener((bool isFullScreen) => _Settings_Menu_Panel.Graphic_SubMenu.OnFullScreenToggle());
            _Settings_Menu_Panel.Graphic_SubMenu.resolutionDropdown.onValueChanged.AddListener((int resolutionIndex) => _Settings_Menu_Panel.Graphic_SubMenu.OnResolutionChange());
            _Settings_Menu_Panel.Graphic_SubMenu.textureQualityDropdown.onValueChanged.AddListener((int textureIndex) => _Settings_Menu_Panel.Graphic_SubMenu.OnTextureQualityChange());
            _Settings_Menu_Panel.Graphic_SubMenu.antialiasingDropdown.onValueChanged.AddListener((int antialiasingIndex) => _Settings_Menu_Panel.Graphic_SubMenu.OnAntialiasingChange());
            _Settings_Menu_Panel.Graphic_SubMenu.vSyncDropdown.onValueChanged.AddListener((int vSyncIndex) => _Settings_Menu_Panel.Graphic_SubMenu.OnVSyncChange());
            _Settings_Menu_Panel.Audio_SubMenu.musicVolumeSlider.onValueChanged.AddListener((float volume) => _Settings_Menu_Panel.Audio_SubMenu.OnMusicVolumeChange());

            //  << Setup the dialogue menu Panel >>
            _Dialogue_Menu_Ui_Panel.Set_Default_Values();

            //  << Setup the PopUp Windows Panel >>
            PopUp_Windows.Set_Default_Values();
        }

        // << CALLED IN GameWorld :: Update >>
        public void Handle_Ui_User_KeyBoard_Input()
        {
            // Handle mouse cursor states
            Handle_Mouse_Cursor_States();

            // << Settings Input >>
            if (_Settings_Menu_Panel.Controller_SubMenu.isBindingKey)
            {
                // The controller submenu is polled only while a key is being bound, so its Update
                // runs from here instead of from Unity's own loop.
                _Settings_Menu_Panel.Controller_SubMenu.Update();
            }
        }

        //  Called from text input field unty GUI
        public void onUi_Text_Input_Field_Selected()
        {
            // While a text field has focus, the device user's keyboard and mouse game input is
            // locked so typing doesn't move the character. Without a spawned device user there is
            // nothing to lock, so this does nothing.
            if (GameWorld._Script != null)
            {
                if (GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID))
                {
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].thisGlobalUser.device_User_KeyBoard_Mouse_Input.lock_User_Keyboard_Mouse_Input = true;
                }
            }
        }

        //  Called from text input field unty GUI
        public void onUi_Text_Input_Field_DeSelected()
        {
            // This must pair with the select handler, or the device user's input stays locked
            // after leaving the field.
            if (GameWorld._Script != null)
            {
                if (GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID))
                {
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].thisGlobalUser.device_User_KeyBoard_Mouse_Input.lock_User_Keyboard_Mouse_Input = false;
                }
            }
        }

        // << CALLED IN GameWorld :: Update >>
        public void OnEscape()
        {
            // We want the escape key to close the last open menu first due to the last menu being on top, 
            // we then remove the last menu and close the next last open menu, and repate the proccess sequencially until all no menu is currently active, regaurdless of how many menus are open. 
            if (ActiveUiElements.Count > 0)
            {
                // The loop walks a copy of the list, so removing an entry inside it is allowed.
                // Only the last entry, the top menu, gets closed, and each branch returns, so one
                // press closes exactly one menu.
                foreach (MenuNames menu in ActiveUiElements.ToArray())
                {
                    // IndexOf finds the first match, so if a menu name were in the list twice,
                    // only its last copy would count as the top.
                    if (ActiveUiElements.IndexOf(menu) + 1 == ActiveUiElements.Count)
                    {
                        #region :: Main Menu Sub-Sections :: 

                        // << Check if we are in the main menu category >>
                        if (menu == MenuNames.Main_Menu_Home_Page)
                        {
                            // Closing the main menu is the only branch that hides the cursor. The
                            // other branches leave that to Handle_Mouse_Cursor_States on the next
                            // frame.
                            _Main_Menu_Panel.onClick_Back_Button();
                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));

                            // << Hide the cursor if we are done with this menu >>
                            if (ActiveUiElements.Count == 0)
                            {
                                _Mouse_Cursor.Hide_Mouse_Curser();
                            }
                            return;
                        }

                        // << Check if we are in the main menu settings >>
                        if (menu == MenuNames.Settings)
                        {
                            // Settings and its submenu names are separate entries. Only Settings
                            // itself is handled here, so a submenu name on top of the stack
                            // matches no branch and falls through.
                            Debug.Log("Exiting Main Menu Setting Category");
                            _Settings_Menu_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }
                        #endregion

                        #region :: InGame Menu Categories ::

                        // << Check if we are in the character Inspector Menu category >>
                        if (menu == MenuNames.Character_Inspector_Menu)
                        {
                            _Character_Inspector_Menu_Ui_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }

                        // << Check if we are in the feat Menu category >>
                        if (menu == MenuNames.Feat_Menu)
                        {
                            _Feat_Menu_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }

                        // << Check if we are in the ability Menu category >>
                        if (menu == MenuNames.Abilities_Menu)
                        {
                            _Abilities_Menu_Ui_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }

                        // << Check if we are in the inventory Menu category >>
                        if (menu == MenuNames.Inventory_Menu)
                        {
                            _Inventory_Ui_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }

                        // << Check if we are in the game book Menu category >>
                        if (menu == MenuNames.Game_Book_Menu)
                        {
                            _Game_Book_Menu_Ui_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }

                        // << Check if we are in the DungeonMaster Menu category >>
                        if (menu == MenuNames.DungeonMaster_Menu)
                        {
                            _DungeonMaster_Menu_Ui_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }

                        // << Check if we are in the Dialogue Menu category >>
                        if (menu == MenuNames.Dialogue_Ui_Menu)
                        {
                            _Dialogue_Menu_Ui_Panel.onClick_Back_Button();

                            // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                            ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(menu));
                            return;
                        }
                        #endregion
                    }
                }
            }

            // << if no menu is open then we should open the Main Menu Home page always when the esc button is pressed as long it wasn't already opened >>
            if (!ActiveUiElements.Contains(MenuNames.Main_Menu_Home_Page) && ActiveUiElements.Count == 0)
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a seperate functioin to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Main_Menu_Home_Page);
                // The main menu opens only when nothing else is open. An unhandled menu left on
                // top also skips this, because the count is then above zero.
                _Main_Menu_Panel.onClick_Escape_Button();
                _Mouse_Cursor.ShowMouseCursor();
            }
        }

        /// <summary>
        /// Each Open_Or_Close method toggles one menu: opening pushes its name on top of the stack,
        /// and closing removes it from wherever it sits in the list.
        /// </summary>
        public void Open_Or_Close_Settings_Menu()
        {
            // << Check that the settings menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Settings))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Settings);
                _Settings_Menu_Panel.onClick_Escape_Button();
            }
            else
            {
                _Settings_Menu_Panel.onClick_Back_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Settings));
            }
        }

        public void Open_Or_Close_Character_Inspector_Menu()
        {
            // << Check that the Character_Inspector_Menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Character_Inspector_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Character_Inspector_Menu);
                _Character_Inspector_Menu_Ui_Panel.onClick_Escape_Button();
            }
            else
            {
                _Character_Inspector_Menu_Ui_Panel.onClick_Back_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Character_Inspector_Menu));
            }
        }

        /// <summary>
        /// This menu and the ones below call the escape handler both to open and to close, so that
        /// handler has to toggle its panel.
        /// </summary>
        public void Open_Or_Close_Character_Inventory_Menu()
        {
            // << Check the inventory menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Inventory_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Inventory_Menu);
                _Inventory_Ui_Panel.onClick_Escape_Button();
            }
            else
            {
                _Inventory_Ui_Panel.onClick_Escape_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Inventory_Menu));
            }
        }

        public void Open_Or_Close_Character_Feats_Menu()
        {
            // << Check the feats menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Feat_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Feat_Menu);
                _Feat_Menu_Panel.onClick_Escape_Button();
            }
            else
            {
                _Feat_Menu_Panel.onClick_Escape_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Feat_Menu));
            }
        }

        public void Open_Or_Close_Character_Abilities_Menu()
        {
            // << Check the Abilities menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Abilities_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Abilities_Menu);
                _Abilities_Menu_Ui_Panel.onClick_Escape_Button();
            }
            else
            {
                _Abilities_Menu_Ui_Panel.onClick_Escape_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Abilities_Menu));
            }
        }

        public void Open_Or_Close_GameBook_Menu()
        {
            // << Check the GameBook menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Game_Book_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Game_Book_Menu);
                _Game_Book_Menu_Ui_Panel.onClick_Escape_Button();
            }
            else
            {
                _Game_Book_Menu_Ui_Panel.onClick_Escape_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Game_Book_Menu));
            }
        }

        public void Open_Or_Close_DungeonMaster_Menu()
        {
            // << Check the DungeonMaster menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.DungeonMaster_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.DungeonMaster_Menu);
                _DungeonMaster_Menu_Ui_Panel.onClick_Escape_Button();
            }
            else
            {
                _DungeonMaster_Menu_Ui_Panel.onClick_Escape_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.DungeonMaster_Menu));
            }
        }

        public void Open_Or_Close_Dialogue_Menu()
        {
            // << Check the Dialogue menu isn't open >>
            if (!ActiveUiElements.Contains(MenuNames.Dialogue_Ui_Menu))
            {
                // ** Note: no need to remove the menu name from the active ui list becasue we are opening it from here, and there is a separate function to close each specific menu independently from other menus that includes checking if the menu is on the active ui list.
                ActiveUiElements.Add(MenuNames.Dialogue_Ui_Menu);
                _Dialogue_Menu_Ui_Panel.onClick_Escape_Button();
            }
            else
            {
                _Dialogue_Menu_Ui_Panel.onClick_Escape_Button();

                // << Remove the menu name from the active ui list if we close it from here after we check that it is in the list >>
                ActiveUiElements.RemoveAt(ActiveUiElements.IndexOf(MenuNames.Dialogue_Ui_Menu));
            }
        }

        /// <summary>
        /// << Calls the OnEscape function on all menu names currently open >>
        /// </summary>
        public void Diable_All_Menu()
        {
            // The count is captured first because every OnEscape call removes one entry. With a
            // menu that matches no OnEscape branch, entries stay in the list, and the caller
            // clears it afterwards.
            int amount = ActiveUiElements.Count;

            for (int i = 0; i < amount; i++)
            {
                OnEscape();
            }
        }

        /// <summary>
        /// CALLED From :: Handle_Ui_User_KeyBoard_Input()
        /// </summary>
        public void Handle_Mouse_Cursor_States()
        {
            // Handle corner cases
            if (!EventSystem.current.IsPointerOverGameObject() && ActiveUiElements.Count > 0 && Input.GetMouseButtonUp(0))
            {
                // A left-button release outside any UI while menus are open closes every menu and
                // hides the cursor.
                _Mouse_Cursor.Hide_Mouse_Curser();
                Diable_All_Menu();
                // The list is cleared after Diable_All_Menu in case a menu name matched no close
                // branch and was left behind.
                ActiveUiElements.Clear();
            }

            // State 1: If the mouse cursor is not visiable, check if it should be and if so turn it on
            if (ActiveUiElements.Count > 0 && Cursor.visible == false)
            {
                // This runs every frame so that an open menu always shows the cursor, whichever
                // path opened it.
                _Mouse_Cursor.ShowMouseCursor();
            }

            // State 2: If we are not using the mouse cursor for any ui element check that the visiability of the cursor is disabled.
            // We put handle_Mouse_Cursor() into the update loop because we can't guarantee that this section of the code will always be handle. (some things happen on onEscape onClick_Back, onClick_Foore ect. and other feature might need to close the mouse cursor regaurdless of those things)
            if (ActiveUiElements.Count <= 0)
            {
                // This runs every frame so the cursor is hidden whenever no menu is listed, even
                // if the close path didn't hide it.
                _Mouse_Cursor.Hide_Mouse_Curser();
            }
        }

        /// <summary>
        /// Drag the given object to the new area by adding to the mouses delta positon since we shoulod be skipping the usual methods of moving mouseposition.
        /// </summary>
        public void Drag_Main_Menu_Home_Page(BaseEventData data)
        {
            // The Drag_ handlers exist so event triggers in the scene can forward drags to the
            // panel that owns the drag logic.
            _Main_Menu_Panel.onMouseDrag(data);
        }

        public void Drag_Character_Inspector_Menu(BaseEventData data)
        {
            _Character_Inspector_Menu_Ui_Panel.onMouseDrag(data);
        }

        public void Drag_FeatMenu(BaseEventData data)
        {
            _Feat_Menu_Panel.onMouseDrag(data);
        }

        public void Drag_Abilities_Menu(BaseEventData data)
        {
            _Abilities_Menu_Ui_Panel.onMouseDrag(data);
        }

        public void Drag_Inventory_Menu(BaseEventData data)
        {
            _Inventory_Ui_Panel.onMouseDrag(data);
        }

        public void Drag_DungeonMaster_Menu(BaseEventData data)
        {
            _DungeonMaster_Menu_Ui_Panel.onMouseDrag(data);
        }

        /// <summary>
        /// Doesnt Have a panel ui scipt.
        /// </summary>
        public void Drag_Settings_Menu(BaseEventData data)
        {
        }

        // Quit The Application
        public void Quit_Application()
        {
            Application.Quit();
        }
    }
}
