/*
 * Downloads quest documents for the NPCs named in an update reply and rebuilds their quest tasks
 * in the launcher's shared NPC dictionary. Set_Default_Values must run first, so that
 * TCP_Callback_Listener is subscribed before Request_And_Install_NPC_Updates emits one
 * "Get_Npc_Document" request per NPC and queues its ID. Each "NPC_Data_Callback" reply then takes
 * the oldest queued ID, finds that NPC's quests whose Chapter.Page equals the reply's _id, and
 * replaces their tasks. All NPC state lives in
 * Launcher_Update_Manager._Script.gameWorld_Dictionaries, so that manager must exist; UnSubscribe
 * removes the listener.
 */
using MelvoLor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility = MelvoLor.Utility;

namespace IxvaVo {

    /// <summary>
    /// Holds installer state for one update run. As a class, the TCP listener and the coroutine
    /// work on this same instance, so UnSubscribe removes the handler Set_Default_Values added.
    /// </summary>
    [Serializable]
    public class NPC_Update_Installer
    {
        /// <summary>
        /// Set to true when a reply's _id matches a quest; nothing in this class clears it, so it
        /// stays true for the rest of this instance's life.
        /// </summary>
        [Utility.ReadOnly_Utility] public bool questExists;

        [Utility.ReadOnly_Utility] public bool isInventory_Loaded;
        [Utility.ReadOnly_Utility] public bool isSoul_Location_Loaded;
        [Utility.ReadOnly_Utility] public bool isBody_Location_Loaded;
        [Utility.ReadOnly_Utility] public bool isCharacter_Identity_Loaded;
        [Utility.ReadOnly_Utility] public bool isCharacter_AbilityScore_Loaded;
        [Utility.ReadOnly_Utility] public bool isCharacter_Body_Identity_Loaded;
        [Utility.ReadOnly_Utility] public bool isCharacter_Body_Endurance_Loaded;
        [Utility.ReadOnly_Utility] public bool isCharacter_Body_Movement_Stat_Loaded;

        /// <summary>
        /// Set by the manager when a major update arrives; this class does not read it.
        /// </summary>
        public bool isInstalling_Updating;

        /// <summary>
        /// The NPCs whose documents were requested, in request order; the replies come back in
        /// the same order.
        /// </summary>
        Queue<string> requested_NPC_IDs = new Queue<string>();

        public void Set_Default_Values() {
            // Requires Dratelin_Net._Script to exist; each call adds another subscription, which
            // UnSubscribe removes one at a time.
            Dratelin_Net._Script.tcpComponent.OnMelvoLorMessageReceived += TCP_Callback_Listener;            
        }

        public IEnumerator Request_And_Install_NPC_Updates(DratelinNetEvent_TCP e) {
            // One request object is refilled and emitted for every NPC ID in the loop below.
            GameClient_Data_Download_REQUEST data_Download_REQUEST = new GameClient_Data_Download_REQUEST();

           
            // The status text is set only when the login client, the manager and the network
            // object all exist.
            if(LoginClient._Script != null && Launcher_Update_Manager._Script != null && Dratelin_Net._Script !=null)
            LoginClient._Script.loginErrorAlert.text = "Installing NPC Updates";
             
            // Runs only when the reply holds update.NPC_IDs and the NPC dictionary is not null;
            // otherwise nothing is requested or queued.
            if (e.data()["update"] != null && e.data()["update"]["NPC_IDs"] != null && Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary!=null) {
                for (int i = 0; i < e.data()["update"]["NPC_IDs"].Count; i++) {
                    string npcId = e.data()["update"]["NPC_IDs"][i].str;
                    // This is overwritten for each ID; the callback sets it again to the NPC
                    // whose reply arrives.
                    Launcher_Update_Manager._Script.currentUpdate_Target_ID = npcId;
                    // Queued in emit order: with IDs "a" then "b", the first reply is credited to
                    // "a" and the second to "b".
                    requested_NPC_IDs.Enqueue(npcId);

                    Entity targetNpcEntity;

                    if(Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary.ContainsKey(npcId))
                    {
                    // An NPC already in the dictionary keeps its entity and quests, so the reply
                    // updates them in place.
                    Launcher_Update_Manager._Script.Write(" " + npcId + " ALREADY EXISTS");
                    targetNpcEntity   = Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[npcId];

                    } else
                    {
                    // A new NPC uses its ID as both name and ID, is typed "NPC" and starts with an
                    // empty quest list. It is added now so that the callback's ContainsKey check
                    // finds it.
                    targetNpcEntity = new Entity ();
                    targetNpcEntity.IdentityData.NAME = e.data()["update"]["NPC_IDs"][i].str;
                    targetNpcEntity.IdentityData.ID = targetNpcEntity.IdentityData.NAME;
                    targetNpcEntity.IdentityData.TYPE = "NPC";
                    targetNpcEntity.IdentityData.Quests = new List<GameContent.Quest>(5);
                    Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary.Add(targetNpcEntity.IdentityData.ID, targetNpcEntity);

                    }

                     

                    data_Download_REQUEST.event_name = "GameClient_GameBook_Message"; 
                    data_Download_REQUEST.request = "Get_Npc_Document";
                    data_Download_REQUEST.entity_ID = targetNpcEntity.IdentityData.ID;
                    // Data type "Quests" with request "Get_Npc_Document" asks for the NPC's quest
                    // document by entity ID.
                    data_Download_REQUEST.data_type = "Quests";

                    
                    Launcher_Update_Manager._Script.Write(string.Format(" REQUESTING QUEST UPDATES For " + targetNpcEntity.IdentityData.ID));

                    Dratelin_Net._Script.Emit(data_Download_REQUEST);
                }
            }

            // All requests are emitted in the coroutine's first frame; it ends after this single
            // yield without waiting for replies.
            yield return null;
        }

        /// <summary>
        /// Handles "NPC_Data_Callback" replies, each for the NPC requested first of those still
        /// waiting, which becomes the current target NPC. A quest matches when its
        /// "Chapter.Page" equals the reply's "_id". On a match, the quest's tasks are rebuilt from
        /// the reply's "task" array.
        /// </summary>
        void TCP_Callback_Listener(string event_name, DratelinNetEvent_TCP e) {
            if (event_name == "NPC_Data_Callback") {
                // A reply that arrives with no ID queued is ignored.
                if (!requested_NPC_IDs.TryDequeue(out string npcId)) {
                    return;
                }
                Launcher_Update_Manager._Script.currentUpdate_Target_ID = npcId;

                // If the NPC has left the dictionary, the reply is dropped; its ID has already
                // left the queue.
                if (!Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary.ContainsKey(Launcher_Update_Manager._Script.currentUpdate_Target_ID)) {
                    return;
                }
                 


                // Expected in the form Chapter.Page, for example "3.7"; it is split on '.' below
                // and compared with each quest's key.
                string npcQuestDoc_Id = e.data()["_id"].str;

                 

                // A new quest is created from the reply only when the NPC has no quests at all.
                // It is created before the loop, so the loop below fills its tasks from this reply.
                if (Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests.Count ==0) {
                    // Trim and Split give Chapter "3" and Page "7" for "3.7"; title, lore and
                    // summary come from the reply, and tasks start empty.
                    GameContent.Quest q = new GameContent.Quest() {
                        Chapter = npcQuestDoc_Id.Trim().Split('.')[0],

                        Page = npcQuestDoc_Id.Trim().Split('.')[1],

                        Title = e.data()["title"].str,

                        Lore = e.data()["lore"].str,

                        Summary = e.data()["summary"].str,

                        task = new List<GameContent.Task>(),
                         
                    
                    };

                
                    Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests.Add(q);
                    
                }

                // Checks every quest of the NPC, so each quest whose key matches the reply has its
                // tasks replaced.
                for (int i = 0; i < Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests.Count; i++) {
                    Launcher_Update_Manager._Script.Write("UpdatingNPC Quest");
                    // Rebuilds the quest key as Chapter, a dot and Page, the same form as the
                    // reply's _id.
                    string remoteQuest_Doc_Id = string.Format(Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests[i].Chapter+ "."+ Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests[i].Page);

                   if(npcQuestDoc_Id == remoteQuest_Doc_Id) {
                        questExists = true;
                        Launcher_Update_Manager._Script.Write("Updating Existing Quest");
                        
                        // Old tasks are cleared first, so the quest ends up with exactly the
                        // reply's tasks of the two handled types, in reply order.
                        Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests[i].task.Clear();

                        // Each reply task is read by taskType; types other than
                        // "select_dialogue_response" and "press_key" add nothing.
                        for (int j = 0; j < e.data()["task"].Count; j++) {

                            if (e.data()["task"][j]["taskType"].str == "select_dialogue_response") {
                                // Builds a dialogue task whose avatar text line holds Good,
                                // Neutral and Evil alignments, each filled below with Lawful,
                                // Neutral and Chaotic lines.
                                GameContent.Task _task = new GameContent.Task {
                                    type = GameContent.TaskTypeEnum.key_press,
                                    task_Dailogue_Interaction = new GameContent.Task_Dailogue_Interaction {
                                        Avatar_Text_Line = new GameContent.Quest_Task_Action() {
                                            Good = new GameContent.Quest_Task_Actions_Text_Prompt_Alignment(),

                                            Neutral = new GameContent.Quest_Task_Actions_Text_Prompt_Alignment(),

                                            Evil = new GameContent.Quest_Task_Actions_Text_Prompt_Alignment(),

                                        },
                                    }
                                };



                                // Each of the nine arrays is sized from the matching reply array
                                // under action.avatar_textLine.alignment and copied element by
                                // element; an empty reply array gives an empty string array.
                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Lawful = new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["evil"]["lawful"].Count];
                                for (int k = 0; k < _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Lawful.Length; k++) 
                                {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Lawful[k] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["evil"]["lawful"][k].str;
                                }
                                 
                                
                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Neutral = new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["evil"]["neutral"].Count];
                                for (int l = 0; l < _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Neutral.Length; l++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Neutral[l] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["evil"]["neutral"][l].str;
                                }
                                
                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Chaotic = new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["evil"]["chaotic"].Count];
                                for (int m = 0; m < _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Chaotic.Length; m++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Evil.Chaotic[m] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["evil"]["chaotic"][m].str;
                                }


                                // The neutral alignment's three arrays follow the same
                                // size-then-copy pattern as the evil ones.
                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Lawful= new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["neutral"]["lawful"].Count];
                                for (int n = 0; n < _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Lawful.Length; n++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Lawful[n] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["neutral"]["lawful"][n].str;
                                }

                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Neutral= new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["neutral"]["neutral"].Count];
                                for (int n = 0; n < _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Neutral.Length; n++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Neutral[n] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["neutral"]["neutral"][n].str;
                                }

                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Chaotic= new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["neutral"]["chaotic"].Count];
                                for (int n = 0; n < _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Chaotic.Length; n++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Chaotic[n] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["neutral"]["chaotic"][n].str;
                                }


                                // The good alignment's three arrays complete the nine.
                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Lawful = new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["good"]["lawful"].Count];
                                for (int n = 0; n < _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Lawful.Length; n++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Lawful[n] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["good"]["lawful"][n].str;
                                }

                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Neutral = new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["good"]["neutral"].Count];
                                for (int n = 0; n < _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Neutral.Length; n++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Neutral[n] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["good"]["neutral"][n].str;
                                }

                                _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Chaotic = new string[e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["good"]["chaotic"].Count];
                                for (int n = 0; n < _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Chaotic.Length; n++) {
                                    _task.task_Dailogue_Interaction.Avatar_Text_Line.Good.Chaotic[n] = e.data()["task"][j]["action"]["avatar_textLine"]["alignment"]["good"]["chaotic"][n].str;
                                }





                                // The finished dialogue task is appended to the matching quest i.
                                Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests[i].task.Add(_task);
                            }


                            // Checked separately from the dialogue case, so one reply task adds at
                            // most one task.
                            if (e.data()["task"][j]["taskType"].str == "press_key") {
                                GameContent.Task _task = new GameContent.Task {
                                    type = GameContent.TaskTypeEnum.key_press,
                                    keyCode_listener = new GameContent.Task_KeyCode_Listener_Type_Action(),
                                };

                 
                                 
                                // One key for each element of "action".
                                _task.keyCode_listener.taskActionKeys = new GameContent.TaskActionKey[e.data()["task"][j]["action"].Count];
                                // For an action of [{press:"E"}, {press:"F"}], this makes two
                                // keys, "E" then "F".
                                for (int k = 0; k < _task.keyCode_listener.taskActionKeys.Length; k++) {
                                    _task.keyCode_listener.taskActionKeys[k] = new GameContent.TaskActionKey {    
                                         keyToBePressed = e.data()["task"][j]["action"][k]["press"].str, 
                                    };
                                }

                                // The key-press task is appended after any tasks already built
                                // from this reply.
                                Launcher_Update_Manager._Script.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary[Launcher_Update_Manager._Script.currentUpdate_Target_ID].IdentityData.Quests[i].task.Add(_task);
                            }
                        }
                    }
                }

            }
        }

        void RequestData(string dataType) {
             
        }

        /// <summary>
        /// Removes the handler that Set_Default_Values added on this instance. It also requires
        /// Dratelin_Net._Script to exist; removing a handler that is not subscribed has no effect.
        /// </summary>
        public void UnSubscribe() {

            Dratelin_Net._Script.tcpComponent.OnMelvoLorMessageReceived -= TCP_Callback_Listener;
        }
    }
}
