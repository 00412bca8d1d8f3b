/*
 * Keeps one persistent launcher object that loads and saves game world data and starts NPC updates
 * from the server. Check_GameVersion first reloads saved data from PlayerPrefs, then subscribes
 * Tcp_Callback_Listener and sends the stored version with its patch list. A "major" reply replaces
 * npc_Update_Installer and starts its coroutine, which requests NPC documents. On quit the
 * listeners are removed, and Save_Game_Data writes the NPC identities and the whole
 * gameWorld_Dictionaries object back to PlayerPrefs as JSON.
 */
using MelvoLor;
using MelvoLor.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo {
    public class Launcher_Update_Manager : MonoBehaviour
    {
        /// <summary>
        /// Assigning a new installer replaces all installer state at once.
        /// </summary>
        public NPC_Update_Installer npc_Update_Installer = new NPC_Update_Installer();

         /// <summary>
         /// Set by NPC_Update_Installer, first while it sends requests and again as each reply is
         /// handled.
         /// </summary>
         [Tooltip("Id of Npc that is being updated")]
        [ReadOnly_Utility] public string currentUpdate_Target_ID;


        [HideInInspector]
        public Text launcherStatus_Text;

        /// <summary>
        /// Shared store of NPC entities, saved identities, the current version and its updates; it
        /// is saved and reloaded as one JSON object.
        /// </summary>
        public GameWorld_Dictionaries gameWorld_Dictionaries;

        #region SINGLETON PATTERN
        public static Launcher_Update_Manager _Script;
        /// <summary>
        /// Runs on every OnEnable. The first instance becomes _Script and survives scene loads; any
        /// other instance destroys its GameObject and returns before DontDestroyOnLoad.
        /// </summary>
        void Launcher_Update_Manager_SingleTon() {

            if (_Script == null) {
                _Script = this;
            } else if (_Script != this) {
                Debug.Log("Destroying LoginClient, theres one in the scene");
                Destroy(this.gameObject);
                return;
            }

            DontDestroyOnLoad(this.gameObject);

        }

        void OnEnable()
        {
            Launcher_Update_Manager_SingleTon();         
        }

        #endregion

 
        


        #region GameData Saving Loading

        public async void Save_Game_Data() {
            try {
                // Syncs the saved identity list with every live NPC entity before serializing,
                // because Load_Saved_Data rebuilds NPC entries only from that list.
                foreach (KeyValuePair<string, Entity> npcEnity in gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary) {
                    bool saveIdentityExists = false;

                    for (int i = 0; i < gameWorld_Dictionaries.Saved_Entity_Identity_Data.Count; i++) 
                    {
                        if(gameWorld_Dictionaries.Saved_Entity_Identity_Data[i].ID ==  npcEnity.Key)
                        {
                            saveIdentityExists = true;
                            var targetId = gameWorld_Dictionaries.Saved_Entity_Identity_Data[i].ID;
                            // A matching saved entry is removed and the entity's current identity
                            // is appended, so updated NPCs move to the end of the list.
                            gameWorld_Dictionaries.Saved_Entity_Identity_Data.RemoveAt(i);
                            gameWorld_Dictionaries.Saved_Entity_Identity_Data.Add(gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[targetId].IdentityData);

                             
                        }
                    }

                    if(!saveIdentityExists) {

                        gameWorld_Dictionaries.Saved_Entity_Identity_Data.Add(npcEnity.Value.IdentityData);

                    }
                     
                }


                // The key is the gameWorld_Dictionaries object's name, the same key
                // Load_Saved_Data reads.
                PlayerPrefs.SetString(gameWorld_Dictionaries.name, JsonUtility.ToJson(gameWorld_Dictionaries));

                Debug.Log("SAVED GAME DATA");
            } catch (Exception e) {
                // Any exception is only printed; if it happens before SetString, nothing is
                // written to PlayerPrefs.
                print(" [Launcher_Update_Manager_Script] => Error On Saving Data " + e.Message);
            }
        }

        async void Load_Saved_Data() {
            try {

                // This count is logged before the overwrite, so it shows the list as it was before
                // loading.
                print(string.Format("loading {0} {1}", gameWorld_Dictionaries.name, gameWorld_Dictionaries.Saved_Entity_Identity_Data.Count));

                // Overwrites the fields of the existing object in place instead of creating a new
                // one, so references to gameWorld_Dictionaries stay valid.
                JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(gameWorld_Dictionaries.name), gameWorld_Dictionaries);

                for(int i= 0; i < gameWorld_Dictionaries.Saved_Entity_Identity_Data.Count; i++) 
                {

                    Entity entity = new Entity();

                    entity.IdentityData = gameWorld_Dictionaries.Saved_Entity_Identity_Data[i];

                    

                    switch (entity.IdentityData.TYPE) {
                        case "USER":
                            print("Loading_Saved_Data for user");
                            break;
                        case "NPC":
                            // An existing NPC under the same ID is removed first so that the saved
                            // entry replaces it; with a null dictionary, NPC entries are skipped.
                            if (gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary != null) {
                                   
                                if (gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary.ContainsKey(entity.IdentityData.ID))
                                    {
                                        gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary.Remove(entity.IdentityData.ID);
                                    } 

                                gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary.Add(entity.IdentityData.ID, entity);
                            }

                            break;
                        // USER entries are only logged and other types are ignored; neither
                        // reaches the NPC dictionary.
                        default:
                            break;
                    }
                 }

            } catch (Exception e) {

                // Load errors are shown in the login alert when a login client exists; otherwise
                // they are dropped.
                if(LoginClient._Script!=null)
                LoginClient._Script.loginErrorAlert.text = e.Message;
            }
        }

        #endregion

     


        public void Check_GameVersion() {

            // Loading runs before the network check, so saved data is restored even when the
            // method returns early.
            Load_Saved_Data();

            if (Dratelin_Net._Script == null || LoginClient._Script == null) return;

            // Subscribing before the emit lets the server's reply reach Tcp_Callback_Listener;
            // each call adds one more subscription.
            Dratelin_Net._Script.tcpComponent.OnMelvoLorMessageReceived += Tcp_Callback_Listener;
            launcherStatus_Text = LoginClient._Script.PlayButton_.GetComponentInChildren<Text>();


            VersionPacket versionPacket  = new VersionPacket() {
                game_version = gameWorld_Dictionaries.Current_Update_Version,
                request = "compareGameVersion"
            };

            // Guarantees an entry for the current version, creating an empty GameUpdate if it is
            // missing, so the packet carries that version's patch list.
            if(gameWorld_Dictionaries.gameUpdates.ContainsKey(gameWorld_Dictionaries.Current_Update_Version)) {
                versionPacket.patches = gameWorld_Dictionaries.gameUpdates[gameWorld_Dictionaries.Current_Update_Version].Patches;
            } else {

                GameUpdate newgameUpdate = new GameUpdate();
                newgameUpdate.Version = gameWorld_Dictionaries.Current_Update_Version;

                gameWorld_Dictionaries.gameUpdates.Add(gameWorld_Dictionaries.Current_Update_Version, newgameUpdate);

                print("Created New Default Update Data For GameWorld");

                versionPacket.patches = gameWorld_Dictionaries.gameUpdates[gameWorld_Dictionaries.Current_Update_Version].Patches;
            }

            Dratelin_Net._Script.Emit(versionPacket);   
        }

        /// <summary>
        /// Message body sent to the server; the event name is fixed, and request selects the
        /// version comparison.
        /// </summary>
        [Serializable]
        class VersionPacket{
            public string event_name =  "GameClient_GameBook_Message";
            public string request =  "";
            public string game_version =  "";
            public List<string> patches = new List<string>();
        }

        #region WebSocket Incoming Emits

        public void Tcp_Callback_Listener(string event_name, DratelinNetEvent_TCP e) {
            if (event_name == "GameClient_GameBook_Callback") {

                // Only a reply whose meta_data.updateType is "major" starts an install; a missing
                // meta_data or updateType skips it.
                if (e.data()["meta_data"] != null && e.data()["meta_data"]["updateType"] != null && e.data()["meta_data"]["updateType"].str == "major") {
                    

                    // The flag is set on the installer that is about to be replaced; the new
                    // instance starts with its own default values.
                    npc_Update_Installer.isInstalling_Updating = true;

                    print( gameWorld_Dictionaries.Current_Update_Version + e.data()["meta_data"]["version"]);

                    npc_Update_Installer = new NPC_Update_Installer();
                    // Subscribing the new installer before its coroutine emits requests lets it
                    // catch every NPC_Data_Callback reply.
                    npc_Update_Installer.Set_Default_Values();
                    StartCoroutine(npc_Update_Installer.Request_And_Install_NPC_Updates(e));



                }
                if (e.data()["meta_data"] != null && e.data()["meta_data"]["updateType"] != null && e.data()["meta_data"]["updateType"].str == "patch") {
                    print("Start ienum for patch");
                }

            }
        }



        #endregion

        /// <summary>
        /// Logging wrapper that NPC_Update_Installer calls through _Script.
        /// </summary>
        public void Write(string str) {
            print(str);
        }

        #region Game Wind up
        /// <summary>
        /// Unsubscribes both listeners when the network exists, then saves.
        /// </summary>
        private void OnApplicationQuit() {
            if (Dratelin_Net._Script != null) {
                npc_Update_Installer.UnSubscribe();
                Dratelin_Net._Script.tcpComponent.OnMelvoLorMessageReceived -= Tcp_Callback_Listener;
            }
            // Saving runs whether or not the network object still exists.
            Save_Game_Data();
        }
        #endregion
    }
}
