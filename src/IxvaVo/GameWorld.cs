/*
 * Starts a play session and runs its frame loop from one scene-wide instance. Start takes the
 * online flag from the network and login singletons. On_Start then readies spawning, the UI, the
 * chat log queue, the transition screen and the preview props, copies the launcher's dictionaries
 * and the login ID when online, and calls LoadScene to spawn the device user. Each Update handles
 * UI keys and, once the device user's entity is in DataBase, builds a predicted input frame and
 * sends it. Render_Game_Play applies server snapshots to the entities in DataBase and spawns any
 * it lacks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelvoLor.Utility;
using MelvoLor;
using UnityEngine;

namespace IxvaVo
{
    public class GameWorld : MonoBehaviour
    {
        /// <summary>
        /// Set by the first GameWorld to be enabled, and later instances disable themselves in
        /// OnEnable. Other components, such as Zone1Manager, reach DataBase, DeviceUser_PublicID
        /// and isOnline through it.
        /// </summary>
        public static GameWorld _Script;

        public bool isDebugMode_Enabled;
        /// <summary>
        /// isOnline is written only in Start, from Dratelin_Net's Connected flag, and it selects
        /// the online branch of On_Start.
        /// </summary>
        public bool Started, isOnline;

        /// <summary>
        /// Replaced by the launcher's dictionaries when online. Update dereferences it every frame
        /// with no null check, so offline it has to come from the inspector.
        /// </summary>
        public GameWorld_Dictionaries DataBase;



        public Scene_Transition_Manager scene_Transition_Manager;

        public SpawnManager spawnManager;

        [SerializeField] PreviewArea previewArea;


        Outer_Plane_Of_Existance OUTER_PLANES_OF_EXISTENCE;
        Inner_Plane_Of_Existance INNER_PLANES_OF_EXISTENCE;



        List<Task> list_Of_Phase_Task_Per_Entity;

        Task Update_GamePlay_Status;
        /// <summary>
        /// Reset to start in On_Start; the other phases are not assigned in this class.
        /// </summary>
        [ReadOnly_Utility] public GameWorld_GamePlay_Frame_Rendering_Phases Rendering_Phases;
        /// <summary>
        /// Replaced by a fresh renderer on every call of
        /// Run_Game_Play_Predicted_Scenerio_Using_Recent_Keyboard_Input, so it holds only the
        /// latest frame.
        /// </summary>
        [ReadOnly_Utility]  public Dratelin_Net_Input_Sequence_Renderer dratelin_Net_Input_Sequence_Renderer;

        /// <summary>
        /// Key of the device user's entity in DataBase. It stays "Offline_Player" offline and is
        /// replaced by the login client's ID online, before LoadScene runs.
        /// </summary>
        public String DeviceUser_PublicID = "Offline_Player";
        public Chat_Box_Menu_Ui_Panel chat_Box_Menu;


        /// <summary>
        /// Registers this instance as _Script unless another one is already registered; in that
        /// case this component is disabled, so only one GameWorld runs Update.
        /// </summary>
        void OnEnable()
        {
            if (_Script == null)
            {
                _Script = this;

            }
            else
            {
                if (_Script != null && _Script != this)
                {
                    this.enabled = false;
                }

            }

        }

        // Start is called before the first frame update
        void Start()
        {

            // When either singleton is missing, isOnline keeps its serialized value.
            if (Dratelin_Net._Script != null && LoginClient._Script != null)
            {
                isOnline = Dratelin_Net._Script.Connected;

            }

            On_Start();

        }

        void On_Start()
        {


            // Spawn defaults are set here before LoadScene uses spawnManager.User_Spawner.
            // LoadScene itself does not check spawnManager for null.
            if (spawnManager != null)
            {
                spawnManager.Set_Default_Values();
            }

            UiManager._Script._Start();


            // If no panel is found among the UI's children, the inspector reference is kept. The
            // queue assignment below dereferences chat_Box_Menu either way, so one of the two must
            // exist.
            if (UiManager._Script.GetComponentInChildren<Chat_Box_Menu_Ui_Panel>() != null)
            {
                chat_Box_Menu = UiManager._Script.GetComponentInChildren<Chat_Box_Menu_Ui_Panel>();

            }

            // A new queue replaces any earlier one and drops its queued messages; every log line
            // later in this method goes into it.
            chat_Box_Menu.incomingLogs = new Queue<String>();

            this.list_Of_Phase_Task_Per_Entity = new List<Task>();
            Rendering_Phases = GameWorld_GamePlay_Frame_Rendering_Phases.start;
            // Only the outer planes are created here, with an astral plane;
            // INNER_PLANES_OF_EXISTENCE stays null.
            this.OUTER_PLANES_OF_EXISTENCE = new Outer_Plane_Of_Existance() { _Astral_Plane = new Astral_Plane() };

            if (scene_Transition_Manager == null)
            {
                UnityEngine.Debug.Log("The Game Loader is missing, this prefab is a ui that is suppose to show tips and splash images as content load for the Device User");
            }
            else
            {
                // Reactivates the loading screen and its splash image in case they were left
                // inactive in the scene.
                if (!scene_Transition_Manager.gameObject.activeInHierarchy)
                {
                    scene_Transition_Manager.gameObject.SetActive(true);
                    UnityEngine.Debug.Log("The Game");
                }

                if (!scene_Transition_Manager.splashImage.gameObject.activeInHierarchy)
                {
                    scene_Transition_Manager.splashImage.gameObject.SetActive(true);
                }
            }


            if (previewArea == null)
            {

                // A missing preview area is reported in the chat log instead of stopping start-up.
                chat_Box_Menu.incomingLogs.Enqueue("The Game previewArea is not added to the gameworld object");
            }
            else
            {

                previewArea._DisableProps();

            }

            // Both branches end in LoadScene. Online, the database and public ID are switched
            // first, so the per-frame lookups in Update use the launcher's data and the login ID.
            if (isOnline)
            {
                DataBase = Launcher_Update_Manager._Script.gameWorld_Dictionaries;

                DeviceUser_PublicID = LoginClient._Script.DeviceUser_PublicID;

                // Without a previewArea there is no camera to turn off, as offline.
                if (previewArea != null)
                    previewArea.DisableCamera();
                chat_Box_Menu.incomingLogs.Enqueue("Application State [Online]");
                UnityEngine.Debug.Log("Starting Online");
                LoadScene();
            }
            else
            {
                chat_Box_Menu.incomingLogs.Enqueue("Application State [Offline]");

                UnityEngine.Debug.Log("Starting Offline");
                LoadScene();
            }


        }



        /// <summary>
        /// Handles the UI's keys each frame; once the device user is spawned, runs its predicted
        /// frame and the first zone's intro.
        /// </summary>
        void Update()
        {
            // UI keys are handled every frame, even before the device user is spawned.
            UiManager._Script.Handle_Ui_User_KeyBoard_Input();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UiManager._Script.OnEscape();
            }

            // Gameplay prediction and the zone intro wait until an entity keyed by
            // DeviceUser_PublicID exists in DataBase.
            if (DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(DeviceUser_PublicID))
            {
                Run_Game_Play_Predicted_Scenerio_Using_Recent_Keyboard_Input();

                if (Zone1Manager._Script != null)
                {
                    Zone1Manager._Script._Update();
                }
            }
        }

        /// <summary>
        /// Builds one predicted input frame. It walks the runtime ID list, skips IDs missing from
        /// the dictionary and acts only on entities flagged isDeviceUser. For each such entity it
        /// applies movement or an ability update by class, queues position and rotation packets,
        /// adds the entity's input cache to the renderer and sends the renderer unreliably. Classes
        /// other than Barbarian and None skip the movement step but still send packets.
        /// </summary>
        public void Run_Game_Play_Predicted_Scenerio_Using_Recent_Keyboard_Input()
        {
            dratelin_Net_Input_Sequence_Renderer = new Dratelin_Net_Input_Sequence_Renderer() { Predicted_Entities_Frame_State = new Dictionary<String, DratelinNet_UDP_GlobalUserInput_Sequence_Packet>() };

            for (int i = 0; i < this.DataBase.GameWorld_UsersEntities_Dictionary_IDs_List_For_RunTime_Iteration.Count; i++)
            {
                String entityPublicID = this.DataBase.GameWorld_UsersEntities_Dictionary_IDs_List_For_RunTime_Iteration[i];

                if (this.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(entityPublicID))
                {
                    Entity thisEntity = DataBase.GameWorld_UsersEntities_Dictionary[entityPublicID];

                    DratelinNet_UDP_GlobalUserInput_Sequence_Packet entity_Frame_State = thisEntity.thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache;

                    if (thisEntity.thisGlobalUser.isDeviceUser)
                    {
                        switch (thisEntity.IdentityData.Character.Identity.CLASS)
                        {
                            case GameClassName.Barbarian:

                           
                            // While the Barbarian is not casting, abilities[0] is cleared to 0 and
                            // free movement plus its animation run. While casting, abilities[0]
                            // becomes 1 and only the current action updates, so movement input is
                            // ignored.
                            if (!thisEntity.thisGlobalUser._Barbarian_Class.IsCasting())
                            {

                                    entity_Frame_State.abilities[0] = 0;

                                    // The keyboard axes are normalized first, so two keys held,
                                    // KB_HV (1, 1), give about (0.707, 0.707) and diagonal
                                    // movement is no faster than straight movement.
                                    thisEntity.thisGlobalUser.device_User_CharacterController_Free_Movement
                                        .Generate_Gameplay_System_Default_FreeMovement_Values(new Vector2(entity_Frame_State.KB_HV[0], entity_Frame_State.KB_HV[1]).normalized);

                                    thisEntity.thisGlobalUser.device_User_CharacterController_Free_Movement._Animate();


                            }
                            else
                            {

                                    entity_Frame_State.abilities[0] = 1;
                                    thisEntity.thisGlobalUser._Barbarian_Class.Run_Current_Action_Update();

                            }

                                break;

                            // A class-less entity moves but gets no _Animate call and no change to
                            // its abilities flag.
                            case GameClassName.None:

                                thisEntity.thisGlobalUser.device_User_CharacterController_Free_Movement
                                    .Generate_Gameplay_System_Default_FreeMovement_Values(new Vector2(entity_Frame_State.KB_HV[0], entity_Frame_State.KB_HV[1]).normalized);

                                break;

                        }

                        // Position and Euler angles are queued after movement has run, so the
                        // packets carry this frame's result.
                        thisEntity
                            .thisGlobalUser
                            .deviceUser_Network_Packets_Emitter.
                            Add_Current_Emittable_Transform_Position_Packet(
                                thisEntity.thisGlobalUser.transform.position);


                        thisEntity
                            .thisGlobalUser
                            .deviceUser_Network_Packets_Emitter.
                            Add_Current_Emittable_Transform_Rotation_Packet(
                                thisEntity.thisGlobalUser.transform.eulerAngles);




                        // The dictionary is new on each call, so Add throws ArgumentException only
                        // if the ID list names the same device user twice in one pass.
                        dratelin_Net_Input_Sequence_Renderer.Predicted_Entities_Frame_State.Add(entityPublicID, thisEntity.thisGlobalUser.device_User_KeyBoard_Mouse_Input.inputCache);



                        // Sent through the entity stored under DeviceUser_PublicID rather than
                        // thisEntity, once for each device-user entity found in the loop.
                        DataBase.GameWorld_UsersEntities_Dictionary[DeviceUser_PublicID]
                            .thisGlobalUser._Network_Manager.
                            Emit_Unreliably_UserInput(dratelin_Net_Input_Sequence_Renderer);

                    }
                }
            }

        }



        /// <summary>
        /// Applies one server reconciliation message. For each object in SnapShot_Array it spawns
        /// an unknown remote entity, then copies the fields the snapshot carries onto the matching
        /// entity in DataBase. Fields other than Life_Progress, Body_Location and
        /// Character_Body_Movement_Stat are only logged.
        /// </summary>
        public void Render_Game_Play
            (

            Dratelin_Net_Input_Sequence_Renderer dratelin_Net_Input_Sequence_Renderer



            )
        {



            // The device user's entry is indexed first, so a call made before that entity exists
            // throws KeyNotFoundException.
            GameClassName CLASSNAME = DataBase.GameWorld_UsersEntities_Dictionary[DeviceUser_PublicID].IdentityData.Character.Identity.CLASS;



            // Without a SnapShot_Array field nothing is applied, and elements that are not JSON
            // objects are skipped.
            if (dratelin_Net_Input_Sequence_Renderer.serverReconciliation != null && dratelin_Net_Input_Sequence_Renderer.serverReconciliation.HasField("SnapShot_Array"))
            {


                for (int i = 0; i < dratelin_Net_Input_Sequence_Renderer.serverReconciliation["SnapShot_Array"].Count; i++)
                {


                  if(   dratelin_Net_Input_Sequence_Renderer.serverReconciliation["SnapShot_Array"][i].IsObject)
                        {


                        String snapShot_Entity_Identification = dratelin_Net_Input_Sequence_Renderer.serverReconciliation["SnapShot_Array"][i]["id"].str;




                        // The device user's own ID never triggers a spawn here; LoadScene spawns
                        // it.
                        if (!DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(snapShot_Entity_Identification) && snapShot_Entity_Identification != DeviceUser_PublicID) // check to see if the host exist in your dictionary if the server has sends over an ID that doesnt exist, respawn it
                        {

                            Vector3Template Spawn_Result_Position = new Vector3Template()
                            {
                                x = spawnManager.User_Spawner.spawnPoint.position.x,
                                y = spawnManager.User_Spawner.spawnPoint.position.y,
                                z = spawnManager.User_Spawner.spawnPoint.position.z
                            };


                            Vector3Template Spawn_Result_Rotation = new Vector3Template()
                            {
                                x = spawnManager.User_Spawner.spawnPoint.rotation.x,
                                y = spawnManager.User_Spawner.spawnPoint.rotation.y,
                                z = spawnManager.User_Spawner.spawnPoint.rotation.z

                            };


                            UnityEngine.Debug.Log(snapShot_Entity_Identification + ":" + DeviceUser_PublicID);
                                spawnManager.User_Spawner.Spawn("NewPlayer", snapShot_Entity_Identification, Spawn_Result_Position, Spawn_Result_Rotation);


                        }


                        // Checked again after the spawn attempt. If the entity is still absent,
                        // the snapshot is dropped and an error goes to the chat log.
                        if (DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(snapShot_Entity_Identification))
                        {
                            JSONObject Snap = dratelin_Net_Input_Sequence_Renderer.serverReconciliation["SnapShot_Array"][i];

                            if (Snap.HasField("Inventory"))
                            {
                                UnityEngine.Debug.Log("Inventory");
                            }


                            if (Snap.HasField("Life_Progress"))
                            {
                                UnityEngine.Debug.Log("Life_Progress");
                                // Int32.Parse reads the node's text, so a LEVEL of 3 parses to 3,
                                // while a fractional value such as 3.5 throws FormatException.
                                this.DataBase.GameWorld_UsersEntities_Dictionary[snapShot_Entity_Identification].IdentityData.Character.Life_Progress.LEVEL = System.Int32.Parse(Snap["Life_Progress"]["LEVEL"].ToString());
                                this.DataBase.GameWorld_UsersEntities_Dictionary[snapShot_Entity_Identification].IdentityData.Character.Life_Progress.EXP = System.Int32.Parse(Snap["Life_Progress"]["EXP"].ToString());


                            }


                            if (Snap.HasField("Wealth"))
                            {
                                UnityEngine.Debug.Log("Wealth");
                            }

                           

                            if (Snap.HasField("Soul_Location"))
                            {
                                UnityEngine.Debug.Log("Soul_Location");

                            }


                            if (Snap.HasField("Body_Location"))
                            {

                                // Zone numbers are stored as the node's float value for every
                                // entity, including the device user.
                                this.DataBase.GameWorld_UsersEntities_Dictionary[snapShot_Entity_Identification].IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Number = Snap["Body_Location"]["ZONE_NUMBER"].f;
                                this.DataBase.GameWorld_UsersEntities_Dictionary[snapShot_Entity_Identification].IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Section_Number = Snap["Body_Location"]["ZONE_SECTION_NUMBER"].f;


                                if ((Snap["id"].str != DeviceUser_PublicID)) // remote entities and users of other devices move to the latest results sent in by the server.
                                {


                                    // Only remote entities are moved, so the device user's
                                    // transform keeps its locally predicted pose. Rotation arrives
                                    // as Euler angles in degrees.
                                    DataBase.GameWorld_UsersEntities_Dictionary[snapShot_Entity_Identification].thisGlobalUser.transform.SetPositionAndRotation(new Vector3(Snap["Body_Location"]["POSITION"]["x"].f, Snap["Body_Location"]["POSITION"]["y"].f, Snap["Body_Location"]["POSITION"]["z"].f), Quaternion.Euler(new Vector3(Snap["Body_Location"]["ROTATION"]["x"].f, Snap["Body_Location"]["ROTATION"]["y"].f, Snap["Body_Location"]["ROTATION"]["z"].f)));

                                }





                            }






                            // These snapshot sections are logged but not applied to the entity.
                            if (Snap.HasField("Character_Identity"))
                            {
                                UnityEngine.Debug.Log("Character_Identity");

                                if ((Snap["id"].str == DeviceUser_PublicID))
                                {
                                    UnityEngine.Debug.Log("Device User Character_Identity");
                                }
                                else
                                {
                                    UnityEngine.Debug.Log("Global User Character_Identity");
                                }

                            }

                            if (Snap.HasField("Character_AbilityScore"))
                            {


                                if ((Snap["id"].str == DeviceUser_PublicID))
                                {
                                    UnityEngine.Debug.Log("Device User Character_AbilityScore");
                                }
                                else
                                {
                                    UnityEngine.Debug.Log("Global User Character_AbilityScore");
                                }
                            }

                            if (Snap.HasField("Character_Body_Identity"))
                            {

                                if ((Snap["id"].str == DeviceUser_PublicID))
                                {
                                    UnityEngine.Debug.Log("Device User Character_Body_Identity");
                                }
                                else
                                {
                                    UnityEngine.Debug.Log("Global User Character_Body_Identity");
                                }
                            }

                            if (Snap.HasField("Character_Body_Endurance"))
                            {

                                if ((Snap["id"].str == DeviceUser_PublicID))
                                {
                                    UnityEngine.Debug.Log("Device User Character_Body_Endurance");
                                }
                                else
                                {
                                    UnityEngine.Debug.Log("Global User Character_Body_Endurance");
                                }
                            }


                            if (Snap.HasField("Character_Body_Movement_Stat"))
                            {

                               
                                // Each snapshot that carries this field for the device user
                                // switches from the launcher camera to the player's network camera
                                // and calls scene_Transition_Manager.Load again.
                                if ((Snap["id"].str == DeviceUser_PublicID))
                                    {

                                    LoginClient._Script.LauncherCamera.SetActive(false);

                                    DataBase.GameWorld_UsersEntities_Dictionary[DeviceUser_PublicID].thisGlobalUser._NetworkCamera.EnableCamera();

                                    scene_Transition_Manager.Load();

                                    UnityEngine.Debug.Log("Device User Character_Body_Movement_Stat");
                                    }
                                    else
                                    {
                                   
                                        UnityEngine.Debug.Log("Global User Character_Body_Movement_Stat");
                                    }



                            }

                        }
                        else
                        {

                            // The entity ID is appended to the message with no separator.
                            if (chat_Box_Menu != null)
                            {
                                chat_Box_Menu.incomingLogs.Enqueue("error: entity needs to be spawned before triggering this task" + snapShot_Entity_Identification);
                            }
                        }
                    }
                }
            }
        }



        void LoadScene()
        {
            // isLoading blocks a second device-user spawn while a load is in progress. With no
            // scene_Transition_Manager the device user is never spawned and only a debug line is
            // written.
            if (scene_Transition_Manager != null && !scene_Transition_Manager.isLoading)
            {
                scene_Transition_Manager.isLoading = true;

                if (chat_Box_Menu != null)
                {
                    chat_Box_Menu.incomingLogs.Enqueue("Loading Offline User in GameScene");
                }

                this.spawnManager
                    .User_Spawner
                    .Spawn_Offline_Online_DeviceUser();

                UnityEngine.Debug.Log("GameWorld Spawning Device USER");

            }
            else
            {


                UnityEngine.Debug.Log("The scene transition manager gameobject is not enable or in the inspector");


            }
        }


        public enum GameWorld_GamePlay_Frame_Rendering_Phases
        {
            start,

            NetworK_SnapShot_Input_Collection_Phase,

            Create_And_Execute_Frame
        }




    }
}
