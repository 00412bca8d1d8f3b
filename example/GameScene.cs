// The host's part: builds the game scene in code, as the scene file would hold it.
using System.Collections.Generic;
using System.Reflection;
using IxvaVo;
using MelvoLor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game server's host and ports, and the user the sign-in service signed in.
    /// </summary>
    public class OnlineOptions
    {
        /// <summary>
        /// The ports are zero unless set; ParseOnline sets both from the command line.
        /// </summary>
        public string Host = "127.0.0.1";
        public int TcpPort;
        public int UdpPort;
        public string Name;
        public string PrivateId;
        public string PublicId;
        /// <summary>
        /// Zone and Section stay 1 unless the command line gives both of them.
        /// </summary>
        public float Zone = 1;
        public float Section = 1;
    }

    /// <summary>
    /// The game scene: the game world, its spawner and prefabs, the UI and its panels, the loading
    /// screen, the preview area, the first zone's manager and, online, the launcher's objects.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// Build fills these fields, so the host can reach the built objects afterwards. Program,
        /// for example, reads Ui's open menus every frame.
        /// </summary>
        public GameWorld World;
        public UiManager Ui;
        public GameObject GlobalUserPrefab;
        public GameObject NetworkCameraPrefab;
        public Transform SpawnPoint;
        public AudioSource Music;
        public Text ChatText;
        public PreviewArea Preview;
        public Menu_Ui_Button[] KeyBindButtons;
        public Menu_Ui_Button PopUpConfirmButton;
        public Menu_Ui_Button RespondButton;
        /// <summary>
        /// Only CreateLauncher sets Launcher, so it stays null when the scene is built offline.
        /// </summary>
        public Launcher_Update_Manager Launcher;

        /// <summary>
        /// The scene's objects are made inside the callback given to EngineHost.BuildScene. The
        /// version check runs only after that callback, and only when both tests pass. The online
        /// != null test also ensures Launcher exists before it is called.
        /// </summary>
        public static GameScene Build(OnlineOptions online = null)
        {
            GameScene scene = new GameScene();
            EngineHost.BuildScene(() => scene.Create(online));
            if (online != null && Dratelin_Net._Script.Connected)
            {
                scene.Launcher.Check_GameVersion();
            }
            return scene;
        }

        /// <summary>
        /// The order matters. The dictionaries exist before the launcher because the launcher and
        /// the world share that one instance. The prefabs go into the objects database before the
        /// spawner takes it. The world exists before the UI and the zone manager.
        /// </summary>
        void Create(OnlineOptions online)
        {
            // Unity UI gets pointer and click events only through an EventSystem, so the buttons
            // and the panel drag need it.
            new GameObject("EventSystem", typeof(EventSystem));

            GameWorld_Dictionaries dictionaries = ScriptableObject.CreateInstance<GameWorld_Dictionaries>();
            dictionaries.name = "GameWorldDataBase";

            if (online != null)
            {
                CreateLauncher(online, dictionaries);
            }

            GameWorldObjectsDataBase objects = ScriptableObject.CreateInstance<GameWorldObjectsDataBase>();
            // The chained assignment stores the one prefab in both the objects database and this
            // scene's field.
            objects.globalUserPrefab = GlobalUserPrefab = CreateGlobalUserPrefab();
            // GlobalUser's setup reads this prefab through
            // GameWorld._Script.spawnManager.GameObjectsDataBaseTemplate. It fails when the prefab
            // is missing or lacks NetworkCamera, so both components are added here.
            objects.NetworkCamera = NetworkCameraPrefab = EngineHost.NewPrefab("NetworkCamera");
            NetworkCameraPrefab.AddComponent<Camera>();
            NetworkCameraPrefab.AddComponent<NetworkCamera>();
            // GlobalUser instantiates the camera under the user's own transform. This local offset
            // therefore puts the camera 2 units above the user and 4 behind.
            NetworkCameraPrefab.transform.localPosition = new Vector3(0, 2, -4);

            GameObject world = new GameObject("GameWorld");
            SpawnManager spawnManager = world.AddComponent<SpawnManager>();
            spawnManager.GameObjectsDataBaseTemplate = objects;
            User_Spawner_Handler userSpawner = world.AddComponent<User_Spawner_Handler>();
            world.AddComponent<Npc_Spawner_Handler>();
            SpawnPoint = new GameObject("SpawnPoint").transform;
            // The spawn point is a child of the world, at the world's origin.
            SpawnPoint.SetParent(world.transform);
            userSpawner.spawnPoint = SpawnPoint;

            World = world.AddComponent<GameWorld>();
            World.DataBase = dictionaries;
            // GlobalUser reaches the objects database through this spawnManager field, so the
            // field must point to the same SpawnManager that holds the template.
            World.spawnManager = spawnManager;

            GameObject loading = new GameObject("Scene_Transition_Manager", typeof(RectTransform));
            World.scene_Transition_Manager = loading.AddComponent<Scene_Transition_Manager>();
            // The splash image is a child of the loading object. It is active, and its
            // RectTransform comes from Panel.
            World.scene_Transition_Manager.splashImage = UiElement<Image>("SplashImage", loading.transform);

            Preview = new GameObject("PreviewArea").AddComponent<PreviewArea>();
            Preview.DisableSelf = true;
            // Preview objects and the camera are children made with SetParent(parent, false), so
            // each sits at the preview area's origin.
            Preview.previewObject = new[] { Child("PreviewProp", Preview.transform) };
            Preview.DefaultCamera = Child("PreviewCamera", Preview.transform).AddComponent<Camera>();
            // previewArea is set by reflection because it is not public. It has to run after
            // Preview is built, because the value passed is that instance.
            SetSerialized(World, "previewArea", Preview);

            CreateUi();

            // The zone manager is added last, after the world and UI it may look up already exist.
            new GameObject("Zone1Manager").AddComponent<Zone1Manager>();
        }

        /// <summary>
        /// The prefab gets Entity, CharacterController and Barbarian_Class. These are exactly the
        /// three components GlobalUser's setup fetches; if any of them is missing, the setup
        /// returns false.
        /// </summary>
        GameObject CreateGlobalUserPrefab()
        {
            GameObject prefab = EngineHost.NewPrefab("GlobalUser");
            prefab.AddComponent<Entity>().IdentityData.Character.Identity.CLASS = GameClassName.Barbarian;
            prefab.AddComponent<CharacterController>();
            prefab.AddComponent<Animator>();
            // AddComponent returns the component by reference, so this writes into its
            // BARBARIAN_CLASS_DATA field in place even though that field is a struct.
            // Barbarian_Class starts a dash only for a slot named "Dash" whose key is not None,
            // and Q satisfies that.
            prefab.AddComponent<Barbarian_Class>().BARBARIAN_CLASS_DATA.Abilities = new List<Ability_Slot>
            {
                new Ability_Slot { name = "Dash", Activation_KeyCode = KeyCode.Q },
            };
            // GlobalUser is added last. It finds the other components later with GetComponent
            // rather than taking them here.
            prefab.AddComponent<GlobalUser>();
            return prefab;
        }

        void CreateLauncher(OnlineOptions online, GameWorld_Dictionaries dictionaries)
        {
            // The networking object takes the server host and both ports straight from the
            // options.
            Dratelin_Net net = new GameObject("Dratelin_Net").AddComponent<Dratelin_Net>();
            net.serverHost = online.Host;
            net.tcpPort = online.TcpPort;
            net.udpPort = online.UdpPort;

            LoginClient login = new GameObject("LoginClient", typeof(RectTransform)).AddComponent<LoginClient>();
            login.DeviceUser_NAME = online.Name;
            login.DeviceUser_PrivateID = online.PrivateId;
            login.DeviceUser_PublicID = online.PublicId;
            login.DeviceUser_Zone_Number = online.Zone;
            login.DeviceUser_Zone_Section_Number = online.Section;
            // The launcher camera is a plain child of the login object, at its origin.
            login.LauncherCamera = Child("LauncherCamera", login.transform);
            login.LauncherCamera.AddComponent<Camera>();
            login.loginErrorAlert = UiElement<Text>("LoginErrorAlert", login.transform);
            login.PlayButton_ = UiElement<Button>("PlayButton", login.transform).gameObject;
            // The play button's label is a Text child of the button's own GameObject.
            UiElement<Text>("PlayButtonText", login.PlayButton_.transform);

            Launcher = new GameObject("Launcher_Update_Manager").AddComponent<Launcher_Update_Manager>();
            // The launcher gets the same dictionaries instance as World.DataBase, so both see one
            // set of data.
            Launcher.gameWorld_Dictionaries = dictionaries;
        }

        void CreateUi()
        {
            // Every panel below is parented to this root's transform. The root holds UiManager,
            // the Canvas and the CanvasScaler together, and CreateSettings later finds the scaler
            // with Ui.GetComponent.
            GameObject root = new GameObject("UiManager", typeof(RectTransform));
            Ui = root.AddComponent<UiManager>();
            root.AddComponent<Text_AutoTyper>();
            Ui.canvas = root.AddComponent<Canvas>();
            root.AddComponent<CanvasScaler>();
            Transform canvas = root.transform;

            Chat_Box_Menu_Ui_Panel chatBox = UiElement<Chat_Box_Menu_Ui_Panel>("ChatBox", canvas);
            // The chained assignment gives the chat box and the scene the same Text.
            chatBox.chatText = ChatText = UiElement<Text>("ChatText", chatBox.transform);

            // Each Panel call's last argument sets whether the panel starts shown. The main menu
            // starts open and most other menus start closed.
            Ui._Main_Menu_Panel.MainMenuPanel = Panel("MainMenuPanel", canvas, true);
            MenuButton("ResumeButton", Ui._Main_Menu_Panel.MainMenuPanel, MenuButtonType.Escape_Menu);
            MenuButton("SettingsButton", Ui._Main_Menu_Panel.MainMenuPanel, MenuButtonType.Opens_Settings_Content_Page);
            MenuButton("GameBookButton", Ui._Main_Menu_Panel.MainMenuPanel, MenuButtonType.Opens_GameBook_Content_Page);
            MenuButton("FeatsButton", Ui._Main_Menu_Panel.MainMenuPanel, MenuButtonType.Opens_Feats_Paragon_Multi_Class_Page);
            MenuButton("QuitButton", Ui._Main_Menu_Panel.MainMenuPanel, MenuButtonType.Quit_Application);

            Ui._Character_Inspector_Menu_Ui_Panel.CharacterInspectorPanel = Panel("CharacterInspectorPanel", canvas, false);
            Ui._Feat_Menu_Panel.FeatMenuPanel = Panel("FeatMenuPanel", canvas, false);
            Ui._DungeonMaster_Menu_Ui_Panel.DungeonMasterMenuPanel = Panel("DungeonMasterMenuPanel", canvas, false);
            Ui._Game_Book_Menu_Ui_Panel._GameObject = Panel("GameBookPanel", canvas, false);
            // The powers panel is nested inside the game book panel. It shows only when both are
            // active.
            Ui._Game_Book_Menu_Ui_Panel._Powers_Menu_Panel._GameObject = Panel("PowersPanel", Ui._Game_Book_Menu_Ui_Panel._GameObject.transform, false);

            Ui._Abilities_Menu_Ui_Panel.AbilitiesMenuPanel = Panel("AbilitiesMenuPanel", canvas, false);
            Ui._Abilities_Menu_Ui_Panel.slots = new List<Ability_Slot>();
            // This makes 27 slots, named AbilitySlot0 to AbilitySlot26, each holding only an Image
            // under the abilities panel.
            for (int i = 0; i < 27; i++)
            {
                Ui._Abilities_Menu_Ui_Panel.slots.Add(new Ability_Slot { abilityPower_imagee = UiElement<Image>("AbilitySlot" + i, Ui._Abilities_Menu_Ui_Panel.AbilitiesMenuPanel.transform) });
            }

            Ui._Inventory_Ui_Panel.InventoryPanel = Panel("InventoryPanel", canvas, false);
            // Both slots are active themselves, but they stay hidden until the inventory panel,
            // which starts inactive, is switched on.
            Ui._Inventory_Ui_Panel.inventorySlot = new[] { Panel("InventorySlot0", Ui._Inventory_Ui_Panel.InventoryPanel.transform, true), Panel("InventorySlot1", Ui._Inventory_Ui_Panel.InventoryPanel.transform, true) };
            Ui._Inventory_Ui_Panel.DataBaseInstance = ScriptableObject.CreateInstance<SpellDataBase_Template>();

            CreateDialogue(canvas);
            CreateSettings(canvas);

            Ui._HealthCanvas.HealthBar_UiPanel = Panel("HealthBar", canvas, true);
            Ui._HealthCanvas.Health_Slider = UiElement<Slider>("HealthSlider", Ui._HealthCanvas.HealthBar_UiPanel.transform);
            // With maxValue and value both at 100, the bar starts full.
            Ui._HealthCanvas.Health_Slider.maxValue = 100;
            Ui._HealthCanvas.Health_Slider.value = 100;
            // The cast to RectTransform holds because UiElement builds every element through
            // Panel, which creates its GameObject with a RectTransform.
            Ui._HealthCanvas.Health_Slider.fillRect = (RectTransform)UiElement<Image>("Fill", Ui._HealthCanvas.Health_Slider.transform).transform;

            GameObject popUp = Panel("PopUpWindow", canvas, true);
            Ui.PopUp_Windows.PopUp_Windows_Panel = popUp;
            // The same cast holds here, since Panel made the pop-up with a RectTransform.
            Ui.PopUp_Windows.rectTransform = (RectTransform)popUp.transform;
            Ui.PopUp_Windows.ReadMe_Prompt_Panel = Panel("ReadMePrompt", popUp.transform, true);
            Ui.PopUp_Windows.ReadMe_Prompt_Panel_TextLines = new TMP_Text[5];
            // This makes five text lines, TextLine0 to TextLine4, which fill the array of length 5
            // above one for one.
            for (int i = 0; i < 5; i++)
            {
                Ui.PopUp_Windows.ReadMe_Prompt_Panel_TextLines[i] = UiElement<TextMeshProUGUI>("TextLine" + i, Ui.PopUp_Windows.ReadMe_Prompt_Panel.transform);
            }
            // The confirm button sits directly on the pop-up, outside the read-me prompt.
            PopUpConfirmButton = MenuButton("ConfirmButton", popUp, MenuButtonType.Pop_Up_Window_Confirmation_Accepted);
        }

        void CreateDialogue(Transform canvas)
        {
            Ui._Dialogue_Menu_Ui_Panel.DialoguePanel = Panel("DialoguePanel", canvas, true);
            UiElement<Text>("DialogueText", Ui._Dialogue_Menu_Ui_Panel.DialoguePanel.transform);

            GameObject editor = Panel("UserResponseEditor", canvas, true);
            Ui._Dialogue_Menu_Ui_Panel.User_Respone_Editor_Panel = editor;
            // Each dropdown's first option is a prompt, so the values start at index 1. For
            // example, "Good" is option 1 and "Evil" is option 3.
            Ui._Dialogue_Menu_Ui_Panel.alignmentSelection = Dropdown<TMP_Dropdown>("AlignmentSelection", editor.transform, "Select an alignment", "Good", "Neutral", "Evil");
            Ui._Dialogue_Menu_Ui_Panel.alignment_Type_Selection = Dropdown<TMP_Dropdown>("AlignmentTypeSelection", editor.transform, "Select a type", "Lawful", "Neutral", "Chaotic");
            RespondButton = MenuButton("RespondButton", editor, MenuButtonType.Apply_DeviceUser_Dialogue_Response);
            // MenuButton adds Menu_Ui_Button to the Button's own GameObject, so GetComponent here
            // returns that Button.
            Ui._Dialogue_Menu_Ui_Panel.respond_Button = RespondButton.GetComponent<Button>();
        }

        void CreateSettings(Transform canvas)
        {
            GameObject settings = Panel("SettingsPanel", canvas, true);
            Ui._Settings_Menu_Panel._GameObject = settings;

            // The sub-menu is read into a local, filled in, and written back at the end. If the
            // type is a struct, the changes reach Ui only through that final write.
            GameSetting_Controller_Menu_Panel controller = Ui._Settings_Menu_Panel.Controller_SubMenu;
            controller._GameObject = Panel("ControllerPanel", settings.transform, false);
            // The tab buttons are children of the settings panel, not of their sub-panels. That
            // keeps them visible while the sub-panels are off.
            controller.Panel_Button = MenuButton("ControllerTab", settings, MenuButtonType.Opens_Settings_Ui_Controller_Content_Page).GetComponent<Button>();
            controller.Gameplay_Keyboard_Generic_Action_Abilities_Keys = new[]
            {
                new Ability_Slot { name = "Jump", Activation_KeyCode = KeyCode.Space },
                new Ability_Slot { name = "Dash", Activation_KeyCode = KeyCode.Q },
                new Ability_Slot { name = "Interact", Activation_KeyCode = KeyCode.E },
            };
            // An empty array, not null, so a loop over the music keys simply does nothing.
            controller.GamePlay_Keyboard_Music_Negation_Keys = new Ability_Slot[0];
            controller.MouseX_Sensitivity = UiElement<Slider>("MouseXSensitivity", controller._GameObject.transform);
            controller.MouseY_Sensitivity = UiElement<Slider>("MouseYSensitivity", controller._GameObject.transform);
            // All key-bind buttons share this one prompt text.
            TMP_Text popUpText = UiElement<TextMeshProUGUI>("KeyBindPrompt", controller._GameObject.transform);
            KeyBindButtons = new Menu_Ui_Button[controller.Gameplay_Keyboard_Generic_Action_Abilities_Keys.Length];
            // The button at index i binds entry i of the generic key array. For example, i = 1
            // gives "KeyBindDash", which stands for the Dash slot on Q.
            for (int i = 0; i < KeyBindButtons.Length; i++)
            {
                Menu_Ui_Button button = MenuButton("KeyBind" + controller.Gameplay_Keyboard_Generic_Action_Abilities_Keys[i].name, controller._GameObject, MenuButtonType.GameSetting_Controller_Menu_Panel_Key_Binding_Button);
                button.keyBind_Ability_Category = KeyBind_Ability_Category.Generic;
                button.keyBind_Ability_Category_Array_Index = i;
                button.popUpText = popUpText;
                button.binded_Key_Title_Text = UiElement<TextMeshProUGUI>("BindedKey", button.transform);
                KeyBindButtons[i] = button;
            }
            // Reflection writes into the object it is handed. Boxing once, writing, and then
            // unboxing that same box keeps the write even for a struct, whereas passing the local
            // directly would box a copy that is then lost.
            object boxedController = controller;
            SetSerialized(boxedController, "menu_Ui_Keybind_Buttons", KeyBindButtons);
            Ui._Settings_Menu_Panel.Controller_SubMenu = (GameSetting_Controller_Menu_Panel)boxedController;

            Ui._Settings_Menu_Panel.Audio_SubMenu._GameObject = Panel("AudioPanel", settings.transform, false);
            Ui._Settings_Menu_Panel.Audio_SubMenu.Panel_Button = MenuButton("AudioTab", settings, MenuButtonType.Opens_Settings_Ui_Audio_Content_Page).GetComponent<Button>();
            Ui._Settings_Menu_Panel.Audio_SubMenu.musicVolumeSlider = UiElement<Slider>("MusicVolume", Ui._Settings_Menu_Panel.Audio_SubMenu._GameObject.transform);
            // The music source is its own scene object, outside the canvas. The audio sub-menu and
            // the scene share it.
            Ui._Settings_Menu_Panel.Audio_SubMenu.MusicSource = Music = new GameObject("Music").AddComponent<AudioSource>();

            Game_Settings_Graphic_Menu_Panel graphic = Ui._Settings_Menu_Panel.Graphic_SubMenu;
            graphic._GameObject = Panel("GraphicPanel", settings.transform, false);
            graphic.Panel_Button = MenuButton("GraphicTab", settings, MenuButtonType.Opens_Settings_Ui_Graphic_Content_Page).GetComponent<Button>();
            Transform panel = graphic._GameObject.transform;
            graphic.fullscreenToggle = UiElement<Toggle>("Fullscreen", panel);
            // The toggle starts from the current screen mode.
            graphic.fullscreenToggle.isOn = Screen.fullScreen;
            graphic.resolutionDropdown = Dropdown<TMP_Dropdown>("Resolution", panel);
            graphic.textureQualityDropdown = Dropdown<TMP_Dropdown>("TextureQuality", panel, "Full", "Half", "Quarter", "Eighth");
            // Option indexes follow the order given. For example, index 2 of antialiasing is "4x",
            // and index 1 of vertical sync is "Every frame".
            graphic.antialiasingDropdown = Dropdown<TMP_Dropdown>("Antialiasing", panel, "None", "2x", "4x", "8x");
            graphic.vSyncDropdown = Dropdown<TMP_Dropdown>("VSync", panel, "Off", "Every frame", "Every second frame");
            graphic.canvasScaler = Ui.GetComponent<CanvasScaler>();
            // The write-back is needed for the same reason as the controller's: graphic is a local
            // read from the settings panel.
            Ui._Settings_Menu_Panel.Graphic_SubMenu = graphic;
        }

        static GameObject Child(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            // Passing false keeps the child's local transform at its defaults, so it sits at the
            // parent's origin rather than keeping a world position.
            child.transform.SetParent(parent, false);
            return child;
        }

        static GameObject Panel(string name, Transform parent, bool active)
        {
            // A RectTransform is added at creation, which lets callers cast any panel's transform
            // to RectTransform.
            GameObject panel = new GameObject(name, typeof(RectTransform));
            panel.transform.SetParent(parent, false);
            panel.SetActive(active);
            return panel;
        }

        /// <summary>
        /// Each UI element gets its own active GameObject, named as given, under the parent.
        /// </summary>
        static T UiElement<T>(string name, Transform parent) where T : Component => Panel(name, parent, true).AddComponent<T>();

        static T Dropdown<T>(string name, Transform parent, params string[] options) where T : TMP_Dropdown
        {
            T dropdown = UiElement<T>(name, parent);
            // Options are appended in the order given. With none given, the dropdown's list stays
            // as created.
            foreach (string option in options)
            {
                dropdown.options.Add(new TMP_Dropdown.OptionData(option));
            }
            return dropdown;
        }

        static Menu_Ui_Button MenuButton(string name, GameObject parent, MenuButtonType type)
        {
            // The Button and the Menu_Ui_Button share one GameObject. The button's label is a
            // child named "Name" showing the object's name, for example "QuitButton".
            Menu_Ui_Button button = UiElement<Button>(name, parent.transform).gameObject.AddComponent<Menu_Ui_Button>();
            button.Button_Type = type;
            button.nameText = UiElement<TextMeshProUGUI>("Name", button.transform);
            button.nameText.text = name;
            return button;
        }

        /// <summary>
        /// Sets a field the scene file holds but the code keeps private.
        /// </summary>
        public static void SetSerialized(object target, string field, object value)
        {
            // The lookup searches only instance fields of the object's runtime type, public or
            // not. A private field declared in a base class is not found this way. When no field
            // matches, GetField returns null and the SetValue call throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
