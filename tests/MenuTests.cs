/*
 * Drives the game's UiManager through a GameScene built afresh for each test, mostly with key
 * taps, clicks and EngineHost frames. The tests check the menu stack in ActiveUiElements against
 * the panels' active state and the cursor. They also cover drag handlers, menu button types, key
 * binding through the confirmation pop-up, the settings controls against Screen, QualitySettings
 * and audio volume, ability sprites and the health bar. Nearly every test calls StartGame first,
 * so the intro's dialogue stays out of the stack being checked. Several asserts follow control
 * changes with no frame in between, so those settings must be applied directly by the controls'
 * change events.
 */
using System;
using System.Collections.Generic;
using Example;
using IxvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using MenuNames = IxvaVo.UiManager.MenuNames;

namespace Tests
{
    /// <summary>
    /// SceneTest supplies the Tap, Click and Log used below.
    /// </summary>
    public class MenuTests : SceneTest
    {
        /// <summary>
        /// xUnit makes a new instance of the class for every test, so each test gets its own
        /// GameScene from this initializer.
        /// </summary>
        readonly GameScene scene = GameScene.Build();
        UiManager Ui => scene.Ui;

        /// <summary>
        /// Starts the game with the intro's task done, so its dialogue does not open.
        /// </summary>
        void StartGame()
        {
            Zone1Manager._Script.isTask1Complete = true;
            // The flag is set before this first frame, so the frame already sees the task as done.
            EngineHost.Frame();
        }

        /// <summary>
        /// The object is named after the type, and the Undefined check below reads that name back
        /// from the log. popUpText gets its own text so a click has somewhere to write a prompt.
        /// </summary>
        Menu_Ui_Button NewButton(MenuButtonType type)
        {
            Menu_Ui_Button button = new GameObject(type.ToString()).AddComponent<Menu_Ui_Button>();
            button.Button_Type = type;
            button.popUpText = new GameObject("PopUpText").AddComponent<TextMeshProUGUI>();
            return button;
        }

        [Fact]
        public void Escape_opens_the_main_menu_then_closes_only_the_top_menu_each_time()
        {
            StartGame();
            Tap(KeyCode.Escape);
            Assert.Equal(new[] { MenuNames.Main_Menu_Home_Page }, Ui.ActiveUiElements);
            Assert.True(Ui._Main_Menu_Panel.MainMenuPanel.activeSelf);
            Assert.True(Cursor.visible);

            // Settings and then inventory open above the main menu. One Escape pops only
            // inventory, leaving [Main, Settings] with settings still shown.
            Ui.Open_Or_Close_Settings_Menu();
            Ui.Open_Or_Close_Character_Inventory_Menu();
            Tap(KeyCode.Escape);
            Assert.Equal(new[] { MenuNames.Main_Menu_Home_Page, MenuNames.Settings }, Ui.ActiveUiElements);
            Assert.False(Ui._Inventory_Ui_Panel.InventoryPanel.activeSelf);
            Assert.True(Ui._Settings_Menu_Panel._GameObject.activeSelf);

            // Two more Escapes pop settings and then the main menu, leaving the stack empty and
            // the cursor hidden again.
            Tap(KeyCode.Escape);
            Tap(KeyCode.Escape);
            Assert.Empty(Ui.ActiveUiElements);
            Assert.False(Ui._Main_Menu_Panel.MainMenuPanel.activeSelf);
            Assert.False(Cursor.visible);
        }

        [Fact]
        public void Each_open_or_close_toggles_its_panel_and_the_stack()
        {
            StartGame();
            List<(Action toggle, GameObject panel, MenuNames name)> menus = new List<(Action, GameObject, MenuNames)>
            {
                (Ui.Open_Or_Close_Settings_Menu, Ui._Settings_Menu_Panel._GameObject, MenuNames.Settings),
                (Ui.Open_Or_Close_Character_Inspector_Menu, Ui._Character_Inspector_Menu_Ui_Panel.CharacterInspectorPanel, MenuNames.Character_Inspector_Menu),
                (Ui.Open_Or_Close_Character_Inventory_Menu, Ui._Inventory_Ui_Panel.InventoryPanel, MenuNames.Inventory_Menu),
                (Ui.Open_Or_Close_Character_Feats_Menu, Ui._Feat_Menu_Panel.FeatMenuPanel, MenuNames.Feat_Menu),
                (Ui.Open_Or_Close_Character_Abilities_Menu, Ui._Abilities_Menu_Ui_Panel.AbilitiesMenuPanel, MenuNames.Abilities_Menu),
                (Ui.Open_Or_Close_GameBook_Menu, Ui._Game_Book_Menu_Ui_Panel._GameObject, MenuNames.Game_Book_Menu),
                (Ui.Open_Or_Close_DungeonMaster_Menu, Ui._DungeonMaster_Menu_Ui_Panel.DungeonMasterMenuPanel, MenuNames.DungeonMaster_Menu),
                (Ui.Open_Or_Close_Dialogue_Menu, Ui._Dialogue_Menu_Ui_Panel.DialoguePanel, MenuNames.Dialogue_Ui_Menu),
            };

            // The first pass opens each menu in list order, so each becomes the last entry of the
            // stack.
            foreach ((Action toggle, GameObject panel, MenuNames name) in menus)
            {
                toggle();
                Assert.True(panel.activeSelf, name.ToString());
                Assert.Equal(name, Ui.ActiveUiElements[Ui.ActiveUiElements.Count - 1]);
            }
            // The second pass closes them in the same order, not in reverse. Each toggle must
            // therefore take its own entry out from anywhere in the stack, not just from the top.
            foreach ((Action toggle, GameObject panel, MenuNames name) in menus)
            {
                toggle();
                Assert.False(panel.activeSelf, name.ToString());
                Assert.DoesNotContain(name, Ui.ActiveUiElements);
            }
        }

        [Fact]
        public void A_left_release_outside_the_ui_closes_every_menu_and_hides_the_cursor()
        {
            StartGame();
            Tap(KeyCode.Escape);
            Ui.Open_Or_Close_DungeonMaster_Menu();
            Ui.Open_Or_Close_Settings_Menu();

            // With the pointer over the UI, the left-button release must change nothing. The three
            // entries stay: the main menu from Escape, DungeonMaster and Settings.
            EngineHost.PointerOverUi = true;
            Tap(KeyCode.Mouse0);
            EngineHost.Frame();
            Assert.Equal(3, Ui.ActiveUiElements.Count);

            // The same release off the UI must empty the whole stack at once, not just pop the
            // top.
            EngineHost.PointerOverUi = false;
            Tap(KeyCode.Mouse0);
            EngineHost.Frame();
            Assert.Empty(Ui.ActiveUiElements);
            Assert.False(Ui._Main_Menu_Panel.MainMenuPanel.activeSelf);
            Assert.False(Ui._Settings_Menu_Panel._GameObject.activeSelf);
            Assert.False(Ui._DungeonMaster_Menu_Ui_Panel.DungeonMasterMenuPanel.activeSelf);
            Assert.False(Cursor.visible);
        }

        [Fact]
        public void Drag_handlers_move_their_panel_to_the_pointer()
        {
            StartGame();
            // EventSystem.current is whichever EventSystem last ran OnEnable in the built scene.
            // The single event is reused for every panel, and (120, 80) is expected back as each
            // panel's world position with z 0.
            PointerEventData pointer = new PointerEventData(EventSystem.current) { position = new Vector2(120, 80) };
            List<(Action<BaseEventData> drag, GameObject panel)> panels = new List<(Action<BaseEventData>, GameObject)>
            {
                (Ui.Drag_Main_Menu_Home_Page, Ui._Main_Menu_Panel.MainMenuPanel),
                (Ui.Drag_Character_Inspector_Menu, Ui._Character_Inspector_Menu_Ui_Panel.CharacterInspectorPanel),
                (Ui.Drag_Abilities_Menu, Ui._Abilities_Menu_Ui_Panel.AbilitiesMenuPanel),
                (Ui.Drag_Inventory_Menu, Ui._Inventory_Ui_Panel.InventoryPanel),
                (Ui.Drag_DungeonMaster_Menu, Ui._DungeonMaster_Menu_Ui_Panel.DungeonMasterMenuPanel),
            };

            foreach ((Action<BaseEventData> drag, GameObject panel) in panels)
            {
                drag(pointer);
                Assert.Equal(new Vector3(120, 80, 0), panel.transform.position);
            }
        }

        [Fact]
        public void Menu_buttons_do_what_their_type_says()
        {
            StartGame();
            // The message joins the object name "Undefined" straight onto its text with no space,
            // which is why the expected string reads this way.
            Click(NewButton(MenuButtonType.Undefined));
            Assert.Contains("UndefinedDoesnt have a type assigned", Log);

            // Escape_Menu opens the main menu. The settings and game book buttons then stack on it
            // in click order.
            Click(NewButton(MenuButtonType.Escape_Menu));
            Assert.Equal(new[] { MenuNames.Main_Menu_Home_Page }, Ui.ActiveUiElements);
            Click(NewButton(MenuButtonType.Opens_Settings_Content_Page));
            Click(NewButton(MenuButtonType.Opens_GameBook_Content_Page));
            Assert.Equal(new[] { MenuNames.Main_Menu_Home_Page, MenuNames.Settings, MenuNames.Game_Book_Menu }, Ui.ActiveUiElements);
            Assert.True(Ui._Game_Book_Menu_Ui_Panel._GameObject.activeSelf);

            // Each settings tab button sets Sub_Menus to its matching value, for example
            // Opens_Settings_Ui_Advance_Content_Page to Advanced.
            Click(NewButton(MenuButtonType.Opens_Settings_Ui_Controller_Content_Page));
            Assert.Equal(Settings_Menu_Panel.Settings_Menu_Sub_Menus.Controller, Ui._Settings_Menu_Panel.Sub_Menus);
            Click(NewButton(MenuButtonType.Opens_Settings_Ui_Audio_Content_Page));
            Assert.Equal(Settings_Menu_Panel.Settings_Menu_Sub_Menus.Audio, Ui._Settings_Menu_Panel.Sub_Menus);
            Click(NewButton(MenuButtonType.Opens_Settings_Ui_Graphic_Content_Page));
            Assert.Equal(Settings_Menu_Panel.Settings_Menu_Sub_Menus.Graphic, Ui._Settings_Menu_Panel.Sub_Menus);
            Click(NewButton(MenuButtonType.Opens_Settings_Ui_Advance_Content_Page));
            Assert.Equal(Settings_Menu_Panel.Settings_Menu_Sub_Menus.Advanced, Ui._Settings_Menu_Panel.Sub_Menus);
            Click(NewButton(MenuButtonType.Opens_Settings_Ui_Custom_Content_Page));
            Assert.Equal(Settings_Menu_Panel.Settings_Menu_Sub_Menus.Custom, Ui._Settings_Menu_Panel.Sub_Menus);

            // The first key-bind button from the scene is used. A click after
            // Set_Interactive_False must not start binding, while the same click after
            // Set_Interactive_True must start it and write the prompt.
            Menu_Ui_Button bind = scene.KeyBindButtons[0];
            bind.Set_Interactive_False();
            Click(bind);
            Assert.False(Ui._Settings_Menu_Panel.Controller_SubMenu.isBindingKey);
            bind.Set_Interactive_True();
            Click(bind);
            Assert.True(Ui._Settings_Menu_Panel.Controller_SubMenu.isBindingKey);
            Assert.Equal("Select the key you want to bind to this action", bind.popUpText.text);
            ((IPointerExitHandler)bind).OnPointerExit(new PointerEventData(EventSystem.current));
            Assert.False(Ui._Settings_Menu_Panel.Controller_SubMenu.isBindingKey);
            Assert.Null(Ui._Settings_Menu_Panel.Controller_SubMenu.current_Menu_Ui_Button);
            Assert.Equal("", bind.popUpText.text);

            // Opening the pop-up and then pressing its confirm button must hide the pop-up panel.
            Ui.PopUp_Windows.onClick_OpenTab();
            Click(scene.PopUpConfirmButton);
            Assert.False(Ui.PopUp_Windows.PopUp_Windows_Panel.activeSelf);

            Click(NewButton(MenuButtonType.Quit_Application));
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void Resolution_choices_set_their_size_keeping_fullscreen_and_an_unknown_choice_does_nothing()
        {
            StartGame();
            // Starting windowed at 800x600 lets every step check that fullscreen stays false.
            Screen.SetResolution(800, 600, false);
            EngineHost.Frame();
            TMP_Dropdown resolution = Ui._Settings_Menu_Panel.Graphic_SubMenu.resolutionDropdown;
            (int width, int height)[] sizes = { (640, 480), (1280, 720), (1920, 1080), (2560, 1440), (3840, 2160), (7680, 4320) };

            // Counting down means each step differs from the one before, which the stub dropdown
            // needs before it raises onValueChanged. Index i maps to sizes[i], for example 2 gives
            // 1920x1080.
            for (int i = sizes.Length - 1; i >= 0; i--)
            {
                resolution.value = i;
                EngineHost.Frame();
                Assert.Equal(sizes[i], (Screen.width, Screen.height));
                Assert.False(Screen.fullScreen);
            }

            // A seventh option lets value 6 pass the clamp to Count - 1 = 6. The game has no size
            // for it, so the screen keeps the 640x480 from index 0, the loop's last step.
            resolution.options.Add(new TMP_Dropdown.OptionData("QHD"));
            resolution.value = 6;
            EngineHost.Frame();
            Assert.Equal((640, 480), (Screen.width, Screen.height));
        }

        [Fact]
        public void The_fullscreen_toggle_flips_the_mode_keeping_the_resolution_and_keeps_its_new_value()
        {
            StartGame();
            Toggle toggle = Ui._Settings_Menu_Panel.Graphic_SubMenu.fullscreenToggle;
            // The toggle's starting state is read rather than assumed, and the screen is put in
            // that same mode first. Setting the opposite value is then a real change, which the
            // stub Toggle needs before it raises onValueChanged.
            bool wasFullScreen = toggle.isOn;
            Screen.SetResolution(1280, 720, wasFullScreen);
            EngineHost.Frame();

            toggle.isOn = !wasFullScreen;
            Assert.Equal(!wasFullScreen, toggle.isOn);
            // After the frame the mode must have flipped while 1280x720 stays.
            EngineHost.Frame();

            Assert.Equal(!wasFullScreen, Screen.fullScreen);
            Assert.Equal((1280, 720), (Screen.width, Screen.height));
        }

        [Fact]
        public void Quality_choices_set_texture_limit_antialiasing_samples_and_vsync()
        {
            StartGame();
            Game_Settings_Graphic_Menu_Panel graphic = Ui._Settings_Menu_Panel.Graphic_SubMenu;
            // No frame runs before the asserts, so the dropdown events must apply these directly.
            // Texture index 2 gives limit 2, antialiasing index 3 gives 8 samples, and vsync index
            // 2 gives count 2.
            graphic.textureQualityDropdown.value = 2;
            graphic.antialiasingDropdown.value = 3;
            graphic.vSyncDropdown.value = 2;

            Assert.Equal(2, QualitySettings.masterTextureLimit);
            Assert.Equal(8, QualitySettings.antiAliasing);
            Assert.Equal(2, QualitySettings.vSyncCount);
        }

        [Fact]
        public void Only_one_settings_tab_is_open_at_a_time()
        {
            StartGame();
            Ui.Open_Or_Close_Settings_Menu();
            // Opening Audio after Controller shows Audio with its tab button disabled, and hides
            // Controller with its button enabled again. Graphic then replaces Audio in the same
            // way.
            Ui._Settings_Menu_Panel.Controller_SubMenu.onClick_OpenTab();
            Ui._Settings_Menu_Panel.Audio_SubMenu.onClick_OpenTab();

            Assert.True(Ui._Settings_Menu_Panel.Audio_SubMenu._GameObject.activeSelf);
            Assert.False(Ui._Settings_Menu_Panel.Audio_SubMenu.Panel_Button.interactable);
            Assert.False(Ui._Settings_Menu_Panel.Controller_SubMenu._GameObject.activeSelf);
            Assert.True(Ui._Settings_Menu_Panel.Controller_SubMenu.Panel_Button.interactable);

            Ui._Settings_Menu_Panel.Graphic_SubMenu.onClick_OpenTab();
            Assert.True(Ui._Settings_Menu_Panel.Graphic_SubMenu._GameObject.activeSelf);
            Assert.False(Ui._Settings_Menu_Panel.Audio_SubMenu._GameObject.activeSelf);
        }

        [Fact]
        public void The_music_slider_sets_the_music_volume()
        {
            StartGame();
            // No frame runs, so the slider's change event alone must carry 0.3 to the scene's
            // music source.
            Ui._Settings_Menu_Panel.Audio_SubMenu.musicVolumeSlider.value = 0.3f;

            Assert.Equal(0.3f, scene.Music.volume);
        }

        [Fact]
        public void Binding_a_held_key_after_confirmation_swaps_it_and_both_buttons_follow()
        {
            StartGame();
            // The three key-bind buttons start out showing Space, Q and E.
            Assert.Equal(new[] { "Space", "Q", "E" }, Array.ConvertAll(scene.KeyBindButtons, b => b.binded_Key_Title_Text.text));

            // Binding the Q button to Space, which the first action already holds, must open the
            // pop-up with the key-binding objective instead of applying at once.
            Click(scene.KeyBindButtons[1]);
            Tap(KeyCode.Space);
            Assert.True(Ui.PopUp_Windows.PopUp_Windows_Panel.activeSelf);
            Assert.Equal(Game_Pop_Window_Objective.process_key_binding_status, Ui.PopUp_Windows.objective);

            // After confirming, slot 1 takes Space and slot 0, which held it, is left with None
            // rather than given Q. Both button titles follow.
            Click(scene.PopUpConfirmButton);

            Ability_Slot[] keys = Ui._Settings_Menu_Panel.Controller_SubMenu.Gameplay_Keyboard_Generic_Action_Abilities_Keys;
            Assert.Equal(new[] { KeyCode.None, KeyCode.Space, KeyCode.E }, Array.ConvertAll(keys, k => k.Activation_KeyCode));
            Assert.Equal(new[] { "None", "Space", "E" }, Array.ConvertAll(scene.KeyBindButtons, b => b.binded_Key_Title_Text.text));
            Assert.False(Ui.PopUp_Windows.PopUp_Windows_Panel.activeSelf);
        }

        [Fact]
        public void Binding_a_key_no_action_holds_changes_nothing()
        {
            StartGame();
            // No action holds Z, so confirming leaves all three keys as they were. SelectedKey
            // still records Z.
            Click(scene.KeyBindButtons[1]);
            Tap(KeyCode.Z);
            Click(scene.PopUpConfirmButton);

            Ability_Slot[] keys = Ui._Settings_Menu_Panel.Controller_SubMenu.Gameplay_Keyboard_Generic_Action_Abilities_Keys;
            Assert.Equal(new[] { KeyCode.Space, KeyCode.Q, KeyCode.E }, Array.ConvertAll(keys, k => k.Activation_KeyCode));
            Assert.Equal(KeyCode.Z, Ui._Settings_Menu_Panel.Controller_SubMenu.SelectedKey);
        }

        [Fact]
        public void The_settings_canvas_lists_the_resolutions_once_and_each_control_applies_its_setting()
        {
            GameSettingsCanvas canvas = null;
            AudioSource music = null;
            // The canvas is built alone with its own controls. The texture, antialiasing and vsync
            // dropdowns get 4, 4 and 3 options, so their clamps let through the indices 3, 1 and 2
            // set below.
            EngineHost.BuildScene(() =>
            {
                GameObject root = new GameObject("GameSettingsCanvas");
                canvas = root.AddComponent<GameSettingsCanvas>();
                canvas.fullscreenToggle = new GameObject("Fullscreen").AddComponent<Toggle>();
                canvas.resolutionDropdown = new GameObject("Resolution").AddComponent<Dropdown>();
                canvas.textureQualityDropdown = Choices("Texture", 4);
                canvas.antialiasingDropdown = Choices("Antialiasing", 4);
                canvas.vSyncDropdown = Choices("VSync", 3);
                canvas.musicVolumeSlider = new GameObject("Music Volume").AddComponent<Slider>();
                canvas.MusicSource = music = new GameObject("Music").AddComponent<AudioSource>();
            });
            // Turning the object off and on runs its enable path a second time. The options check
            // then shows the resolution list was filled once, not twice.
            canvas.gameObject.SetActive(false);
            canvas.gameObject.SetActive(true);
            Screen.SetResolution(800, 600, false);
            EngineHost.Frame();

            // The options must match Screen.resolutions one for one, in order, as their ToString
            // text.
            Assert.Equal(Array.ConvertAll(Screen.resolutions, r => r.ToString()), canvas.resolutionDropdown.options.ConvertAll(o => o.text).ToArray());

            // Fullscreen is set and a frame run first. The resolution set afterwards must keep
            // fullscreen on while taking the size of Screen.resolutions[2].
            canvas.fullscreenToggle.isOn = true;
            EngineHost.Frame();
            canvas.resolutionDropdown.value = 2;
            canvas.textureQualityDropdown.value = 3;
            canvas.antialiasingDropdown.value = 1;
            canvas.vSyncDropdown.value = 2;
            canvas.musicVolumeSlider.value = 0.25f;
            EngineHost.Frame();

            Assert.True(Screen.fullScreen);
            Assert.Equal((Screen.resolutions[2].width, Screen.resolutions[2].height), (Screen.width, Screen.height));
            Assert.Equal(3, QualitySettings.masterTextureLimit);
            // Antialiasing index 1 gives 2 samples, and the canvas also keeps that 2 in
            // gameSettings.antialiasing.
            Assert.Equal(2, QualitySettings.antiAliasing);
            Assert.Equal(2, QualitySettings.vSyncCount);
            Assert.Equal(0.25f, music.volume);
            Assert.Equal(2, canvas.gameSettings.antialiasing);
        }

        /// <summary>
        /// Options are labelled "0", "1" and so on. Only their count matters, since it bounds the
        /// value clamp.
        /// </summary>
        static Dropdown Choices(string name, int count)
        {
            Dropdown dropdown = new GameObject(name).AddComponent<Dropdown>();
            for (int i = 0; i < count; i++)
            {
                dropdown.options.Add(new Dropdown.OptionData(i.ToString()));
            }
            return dropdown;
        }

        [Fact]
        public void Opening_the_abilities_menu_puts_each_ability_sprite_on_its_slot()
        {
            StartGame();
            // The player's barbarian gets 27 abilities, all with a sprite except index 5.
            Barbarian_Class barbarian = scene.World.DataBase.GameWorld_UsersEntities_Dictionary["Offline_Player"].GetComponent<Barbarian_Class>();
            barbarian.BARBARIAN_CLASS_DATA.Abilities = new List<Ability_Slot>();
            for (int i = 0; i < 27; i++)
            {
                barbarian.BARBARIAN_CLASS_DATA.Abilities.Add(new Ability_Slot { name = "Ability" + i, abilityPower_sprite = i == 5 ? null : new Sprite() });
            }
            // Slot 7 loses its image and is written back. Opening the menu must still fill the
            // other slots past it.
            Ability_Slot slotWithoutImage = Ui._Abilities_Menu_Ui_Panel.slots[7];
            slotWithoutImage.abilityPower_imagee = null;
            Ui._Abilities_Menu_Ui_Panel.slots[7] = slotWithoutImage;

            Ui.Open_Or_Close_Character_Abilities_Menu();

            // Index 5 must show a null sprite, index 7 has no image to check, and every other slot
            // must hold the very sprite object of its ability.
            for (int i = 0; i < 27; i++)
            {
                Image image = Ui._Abilities_Menu_Ui_Panel.slots[i].abilityPower_imagee;
                if (i == 5)
                {
                    Assert.Null(image.sprite);
                }
                else if (i != 7)
                {
                    Assert.Same(barbarian.BARBARIAN_CLASS_DATA.Abilities[i].abilityPower_sprite, image.sprite);
                }
            }
        }

        [Fact]
        public void Fewer_than_27_abilities_leave_the_slots_empty()
        {
            StartGame();

            // The player's own ability list is expected to be shorter than 27, so every slot's
            // sprite stays null.
            Ui.Open_Or_Close_Character_Abilities_Menu();

            Assert.True(Ui._Abilities_Menu_Ui_Panel.AbilitiesMenuPanel.activeSelf);
            Assert.All(Ui._Abilities_Menu_Ui_Panel.slots, slot => Assert.Null(slot.abilityPower_imagee.sprite));
        }

        [Fact]
        public void Offline_the_hidden_cursor_stays_unlocked_and_shows_only_after_a_hide()
        {
            StartGame();
            // After start in offline play the cursor is hidden but not locked.
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);

            Ui._Mouse_Cursor.Show_or_Hide_Cursor();
            Assert.True(Cursor.visible);

            // ShowMouseCursor keeps a shown cursor shown. After Cursor.visible is cleared directly
            // rather than through a hide call, it must leave the cursor hidden.
            Ui._Mouse_Cursor.ShowMouseCursor();
            Assert.True(Cursor.visible);
            Cursor.visible = false;
            Ui._Mouse_Cursor.ShowMouseCursor();
            Assert.False(Cursor.visible);
        }

        [Fact]
        public void Damage_lowers_the_health_bar_and_turns_it_red_at_60_or_less()
        {
            StartGame();
            // The bar's colour is read from the Image on the slider's fill rect.
            Image fill = Ui._HealthCanvas.Health_Slider.fillRect.GetComponent<Image>();
            Ui._HealthCanvas.HideHealthUi();
            Assert.False(Ui._HealthCanvas.HealthBar_UiPanel.activeSelf);
            Ui._HealthCanvas.ShowHealthUi();
            Assert.True(Ui._HealthCanvas.HealthBar_UiPanel.activeSelf);

            // The bar starts at 100, so 30 damage leaves 70 with a white fill. Another 10 gives
            // exactly 60, which already turns the fill red, so 60 itself counts as low.
            Ui._HealthCanvas.TakeDamage(30);
            Assert.Equal(70, Ui._HealthCanvas.Health_Slider.value);
            Assert.Equal(Color.white, fill.color);

            Ui._HealthCanvas.TakeDamage(10);
            Assert.Equal(60, Ui._HealthCanvas.Health_Slider.value);
            Assert.Equal(Color.red, fill.color);
        }
    }
}
