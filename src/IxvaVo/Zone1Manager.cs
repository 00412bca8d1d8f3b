/*
 * Runs the first zone's intro dialogue for a device user who has no experience yet, and
 * GameWorld.Update calls _Update each frame once the device user is spawned. While EXP is 0, the
 * intro opens the dialogue menu once and types a greeting. Online, with a Deva NPC loaded and the
 * player grounded, the greeting is a line picked at random by alignment from Deva's first quest
 * task; otherwise it is a fixed "Hi You!". When the auto-typer reports done, the response panel
 * and the mouse cursor are shown.
 */
using System;
using UnityEngine;
using IxvaVo;
using MelvoLor.Utility;
using TMPro;

namespace IxvaVo
{
    public class Zone1Manager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake by the first instance, and later ones disable themselves. GameWorld checks
        /// it for null before calling _Update.
        /// </summary>
        public static Zone1Manager _Script;


        [ReadOnly_Utility] public string currentQuestID;

        /// <summary>
        /// Latched true after the first menu call, so that call is not repeated each frame; nothing
        /// in this class sets it back.
        /// </summary>
        [HideInInspector] public bool openDialogue;

        /// <summary>
        /// While true, no dialogue is typed, though the done-typing panel step below still runs.
        /// </summary>
        public bool isTask1Complete;

        int quests_Count;
        float randomDialogue_Index;

  

        private void Awake()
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

        /// <summary>
        /// Reads the device user's entry directly, so it relies on GameWorld calling it only after
        /// that entity is in the dictionary.
        /// </summary>
        public void _Update()
        {
            if (GameWorld._Script == null || UiManager._Script == null) { return; }



            // Once a snapshot raises EXP above 0, the whole intro stops, including the response
            // panel step.
            if (GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].IdentityData.Character.Life_Progress.EXP == 0)
            {


                // isTyping keeps a new line from starting while one is still being typed.
                if (!UiManager._Script._AutoTyper.isTyping && !isTask1Complete)
                {
              

                    if (!openDialogue)
                    {
                        UiManager._Script.Open_Or_Close_Dialogue_Menu();
                        openDialogue = true;
                    }


                    if (GameWorld._Script.isOnline && GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary.ContainsKey("Deva"))
                    {


                        // While the player is airborne the method returns early and skips the
                        // response-panel step as well.
                        if (!GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].thisGlobalUser.characterController.isGrounded){ return; }



                        quests_Count = GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests.Count;

                        // A line is started only while doneTyping is false, so a finished line is
                        // not replaced.
                        if (!UiManager._Script._AutoTyper.doneTyping)
                        {



                            // Range with floats includes both ends, so the value falls in [-3, 6].
                            // The checks below cut that range into nine one-unit bands with an
                            // inclusive upper bound, and exactly one band matches. For example,
                            // 2.4 falls in (2, 3] and types Neutral.Lawful, while -3 lands in the
                            // first band, Evil.Chaotic.
                            randomDialogue_Index = UnityEngine.Random.Range(-3f, 6f);


                            if (randomDialogue_Index <= -2)
                            {
                                // Each branch reads index 0 of Quests, of task and of the chosen
                                // text list, so an empty list throws.
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Evil.Chaotic[0], 0.1f);
                            }
                            if (randomDialogue_Index > -2 && randomDialogue_Index <= -1)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Evil.Neutral[0], 0.1f);
                            }
                            if (randomDialogue_Index > -1  && randomDialogue_Index <= 0)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Evil.Lawful[0], 0.1f);
                            }


                            if (randomDialogue_Index > 0 && randomDialogue_Index <= 1)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Chaotic[0], 0.1f);
                            }
                            if (randomDialogue_Index > 1 && randomDialogue_Index <= 2)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Neutral[0], 0.1f);
                            }
                            if (randomDialogue_Index > 2 && randomDialogue_Index <= 3)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Neutral.Lawful[0], 0.1f);
                            }

                            if (randomDialogue_Index > 3 && randomDialogue_Index <= 4)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Good.Chaotic[0], 0.1f);
                            }
                            if (randomDialogue_Index > 4 && randomDialogue_Index <= 5)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Good.Neutral[0], 0.1f);
                            }
                            if (randomDialogue_Index > 5)
                            {
                                UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, GameWorld._Script.DataBase.GameWorld_NPCEntities_Dictionary["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Good.Lawful[0], 0.1f);
                            }






                        }


                   

                    }
                    else
                    {


                        // Offline, or without a Deva NPC, the same short greeting is typed and the
                        // grounded check is not applied.
                        if (!UiManager._Script._AutoTyper.doneTyping)
                        {
                            UiManager._Script._AutoTyper.TypeOutLetters(UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText, "Hi You!", 0.1f);

                        }







                    }









                }


                // Checked every frame while EXP is 0, so the panel and cursor stay on once typing
                // is done.
                if (UiManager._Script._AutoTyper.doneTyping)
                {
                    UiManager._Script._Dialogue_Menu_Ui_Panel.User_Respone_Editor_Panel.SetActive(true);

                    UiManager._Script._Mouse_Cursor.ShowMouseCursor();
                }



            }
        }

    
    }
}
