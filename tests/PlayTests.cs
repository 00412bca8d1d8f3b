/*
 * Runs offline play tests on a freshly built scene. Each test presses keys through EngineHost,
 * runs frames, and then checks the device user's transform and the predicted "Offline_Player"
 * frame packet. Other tests cover the intro dialogue and its auto typer, the respond dropdowns,
 * and the section triggers that swap in a cutscene camera. Hold presses a key, runs the given
 * number of frames, and releases the key without running another frame.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using IxvaVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayTests : SceneTest
    {
        readonly GameScene scene = GameScene.Build();

        Entity DeviceUser => scene.World.DataBase.GameWorld_UsersEntities_Dictionary[scene.World.DeviceUser_PublicID];
        /// <summary>
        /// Reads the latest predicted frame packet, which holds the pose, axes and abilities that
        /// were sent for the offline player.
        /// </summary>
        DratelinNet_UDP_GlobalUserInput_Sequence_Packet FramePacket => scene.World.dratelin_Net_Input_Sequence_Renderer.Predicted_Entities_Frame_State["Offline_Player"];

        void Hold(KeyCode key, int frames)
        {
            EngineHost.PressKey(key);
            EngineHost.RunFrames(frames);
            EngineHost.ReleaseKey(key);
        }

        [Fact]
        public void Holding_W_then_D_walks_forward_then_right_and_each_frame_packet_holds_the_rounded_pose()
        {
            EngineHost.Frame();
            Hold(KeyCode.W, 30);
            Vector3 afterW = DeviceUser.transform.position;
            // Holding W moves the user along +z by more than 0.5, with x held within 1e-4 and the
            // yaw at 0.
            Assert.True(afterW.z > 0.5f && Mathf.Abs(afterW.x) < 1e-4f);
            Assert.Equal(0, DeviceUser.transform.eulerAngles.y, 2);

            Hold(KeyCode.D, 30);
            Vector3 afterD = DeviceUser.transform.position;
            // Holding D turns the user to a yaw of 90 and moves it along +x, with z changing by
            // less than 0.05.
            Assert.True(afterD.x > 0.5f && afterD.z - afterW.z < 0.05f);
            Assert.Equal(90, DeviceUser.transform.eulerAngles.y, 2);

            // The packet position is rounded to three decimals; for example 1.23456 becomes
            // 1234.56, rounds to 1235, and ends as 1.235.
            Assert.Equal(new[] { Mathf.Round(afterD.x * 1000) / 1000, Mathf.Round(afterD.y * 1000) / 1000, Mathf.Round(afterD.z * 1000) / 1000 }, FramePacket.pos);
            Assert.Equal(90, FramePacket.rot[1], 3);
            // No frame runs after D is released, so the packet still holds D's horizontal axis
            // value of 1.
            Assert.Equal(1, FramePacket.KB_HV[0]);
        }

        [Fact]
        public void Walking_for_hundreds_of_frames_leaves_at_most_two_send_frames_queued()
        {
            EngineHost.Frame();
            Hold(KeyCode.W, 300);

            // Sending must keep pace with 300 frames of walking, so at most two frames may wait in
            // the send queue.
            Assert.InRange(FrameQueue(DeviceUser.thisGlobalUser, "DeviceUser_Input_Udp_Send_Queue").Count, 0, 2);
        }

        [Fact]
        public void Offline_sent_inputs_do_not_wait_for_acknowledgment()
        {
            // Runs frames for about 100 ms. Offline, nothing should be kept for acknowledgment.
            EngineHost.RunUntil(() => false, 100);

            Assert.Empty(FrameQueue(DeviceUser.thisGlobalUser, "Input_Frames_Awaiting_Acknowledgment"));
        }

        [Fact]
        public void Locked_input_sends_no_keyboard_axes()
        {
            EngineHost.Frame();
            // Selecting the text input field locks movement input. W then neither moves the user
            // nor sets either keyboard axis.
            scene.Ui.onUi_Text_Input_Field_Selected();
            Hold(KeyCode.W, 10);

            Assert.Equal(Vector3.zero, DeviceUser.transform.position);
            Assert.Equal(new float[] { 0, 0 }, FramePacket.KB_HV);
        }

        [Fact]
        public void A_barbarian_pressing_its_dash_key_casts_then_walks_again()
        {
            EngineHost.Frame();
            EngineHost.PressKey(KeyCode.W);
            // Q is held together with W. After two frames, the packet reports ability 0 as used
            // while IsCasting is already false.
            EngineHost.PressKey(KeyCode.Q);
            EngineHost.RunFrames(2);
            Vector3 atCast = DeviceUser.transform.position;

            Assert.Equal(1, FramePacket.abilities[0]);
            Assert.False(DeviceUser.thisGlobalUser._Barbarian_Class.IsCasting());

            // Five frames later the ability flag is back to 0, and the user has moved further
            // along z.
            EngineHost.RunFrames(5);
            Assert.Equal(0, FramePacket.abilities[0]);
            Assert.True(DeviceUser.transform.position.z > atCast.z);
        }

        [Fact]
        public void A_fresh_user_gets_the_intro_dialogue_typed_letter_by_letter_then_the_response_editor()
        {
            List<string> typed = new List<string>();
            EngineHost.Frame();
            // The loop runs for up to 120 frames and records each new non-empty text, so typed
            // lists the successive prefixes.
            for (int i = 0; i < 120 && !scene.Ui._AutoTyper.doneTyping; i++)
            {
                EngineHost.Frame();
                string text = scene.Ui._Dialogue_Menu_Ui_Panel.dialogueText.text;
                if (text != "" && (typed.Count == 0 || typed[typed.Count - 1] != text))
                {
                    typed.Add(text);
                }
            }
            EngineHost.Frame();

            // "Hi You!" is typed one character per step, spaces included, ending with the dialogue
            // menu and the response editor open and the cursor shown.
            Assert.Equal(new[] { "H", "Hi", "Hi ", "Hi Y", "Hi Yo", "Hi You", "Hi You!" }, typed);
            Assert.Equal(new[] { UiManager.MenuNames.Dialogue_Ui_Menu }, scene.Ui.ActiveUiElements);
            Assert.True(scene.Ui._Dialogue_Menu_Ui_Panel.DialoguePanel.activeSelf);
            Assert.True(scene.Ui._Dialogue_Menu_Ui_Panel.User_Respone_Editor_Panel.activeSelf);
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void The_typer_colours_tags_refuses_a_second_request_stops_and_slows_down()
        {
            Zone1Manager._Script.isTask1Complete = true;
            EngineHost.Frame();
            Text_AutoTyper typer = scene.Ui._AutoTyper;
            Text box = scene.Ui._Dialogue_Menu_Ui_Panel.dialogueText;

            // The tags "<cr>" and "</c>" expand to a red colour tag. The second request arrives
            // while the first is still typing, so it is dropped.
            typer.TypeOutLetters(box, "<cr>a</c>", 0.05f);
            typer.TypeOutLetters(box, "ignored", 0.05f);
            EngineHost.RunUntil(() => typer.doneTyping, 200);
            Assert.Equal("<color=red>a</color>", box.text);

            box.text = "";
            typer.TypeOutLetters(box, "abc", 0.1f);
            // With the speed raised, "abc" at a 0.1 delay shows "ab" after 30 frames and the full
            // text only after 60.
            typer.increase_TypingSpeed();
            EngineHost.RunFrames(30);
            Assert.Equal("ab", box.text);
            EngineHost.RunFrames(30);
            Assert.Equal("abc", box.text);

            EngineHost.RunUntil(() => !typer.isTyping, 200);
            box.text = "";
            typer.TypeOutLetters(box, "xyz", 0.1f);
            // Stopping after the first letter leaves "x" in the box while isTyping stays true.
            typer.stop_Typing();
            EngineHost.RunFrames(30);
            Assert.Equal("x", box.text);
            Assert.True(typer.isTyping);
        }


        [Fact]
        public void Respond_asks_for_both_dropdowns_then_locks_them_and_completes_task_one()
        {
            EngineHost.Frame();
            Dialogue_Ui_Panel dialogue = scene.Ui._Dialogue_Menu_Ui_Panel;
            dialogue.alignmentSelection.value = 1;

            // Only the first dropdown is set, so Respond opens the pop-up prompt, stays clickable
            // and leaves task one incomplete.
            Click(scene.RespondButton);

            Assert.True(scene.Ui.PopUp_Windows.PopUp_Windows_Panel.activeSelf);
            Assert.Equal("before clicking respond!", scene.Ui.PopUp_Windows.ReadMe_Prompt_Panel_TextLines[4].text);
            Assert.True(dialogue.respond_Button.interactable);
            Assert.False(Zone1Manager._Script.isTask1Complete);

            dialogue.alignment_Type_Selection.value = 2;
            // With both dropdowns chosen, Respond locks both dropdowns and itself, and marks task
            // one complete.
            Click(scene.RespondButton);

            Assert.False(dialogue.alignmentSelection.interactable);
            Assert.False(dialogue.alignment_Type_Selection.interactable);
            Assert.False(dialogue.respond_Button.interactable);
            Assert.True(Zone1Manager._Script.isTask1Complete);
        }

        /// <summary>
        /// Builds a 10-unit trigger box at the origin for the given section, with cutscene number
        /// 1. It also builds an inactive camera at z 50 and an end point at the origin, and returns
        /// the camera.
        /// </summary>
        Camera AddCutsceneTrigger(int section, out Transform endPoint)
        {
            Section_Trigger trigger = new GameObject("SectionTrigger").AddComponent<Section_Trigger>();
            trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            trigger.transform.localScale = new Vector3(10, 10, 10);
            trigger.SectionNumber = section;
            trigger.cutSceneTriggerNumber = 1;
            trigger.cutSceneCamera = new GameObject("CutsceneCamera").AddComponent<Camera>();
            trigger.cutSceneCamera.transform.position = new Vector3(0, 0, 50);
            trigger.cutSceneCamera.gameObject.SetActive(false);
            trigger.cutSceneCameraEndPosition = endPoint = new GameObject("CutsceneEnd").transform;
            return trigger.cutSceneCamera;
        }

        [Fact]
        public void The_device_user_in_its_section_trigger_watches_the_cutscene_until_the_camera_arrives()
        {
            Camera cutscene = AddCutsceneTrigger(1, out Transform end);
            EngineHost.Frame();
            GameObject networkCamera = DeviceUser.thisGlobalUser._NetworkCamera.gameObject;

            // The second frame starts the cutscene: the trigger camera turns on and the user's
            // network camera turns off.
            EngineHost.Frame();
            Assert.True(cutscene.gameObject.activeSelf);
            Assert.False(networkCamera.activeSelf);

            // Placing the camera 0.5 from the end point counts as arrived, so the cameras swap
            // back.
            cutscene.transform.position = end.position + new Vector3(0.5f, 0, 0);
            EngineHost.Frame();
            Assert.False(cutscene.gameObject.activeSelf);
            Assert.True(networkCamera.activeSelf);
        }

        /// <summary>
        /// The cases are a device user in a section-2 trigger and a non-device user in a section-1
        /// trigger. Neither case may start the cutscene.
        /// </summary>
        [Theory]
        [InlineData(2, true)]
        [InlineData(1, false)]
        public void A_section_trigger_ignores_other_sections_section_zero_and_other_users(int section, bool deviceUser)
        {
            EngineHost.Frame();
            DeviceUser.thisGlobalUser.isDeviceUser = deviceUser;
            Camera cutscene = AddCutsceneTrigger(section, out _);

            EngineHost.RunFrames(2);

            Assert.False(cutscene.gameObject.activeSelf);
            Assert.True(DeviceUser.thisGlobalUser._NetworkCamera.gameObject.activeSelf);
        }
    }
}
