/*
 * Runs xUnit tests that build the game scene in online mode and drive engine frames until the
 * expected client state appears or a timeout passes. StartOnline points the scene at the per-test
 * GameServer, or at a loopback TestUdpServer that the test controls. It then waits for the first
 * TCP message and runs one frame. Tests poll through EngineHost.RunUntil to check the device
 * user's identity, the UDP input frames, snapshot handling, NPCs and quests from updates, and
 * saving on quit. Dispose releases the scene through the base class and then shuts the server
 * down.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Example;
using GameServerStandIn;
using IxvaVo;
using IxvaVo.GameContent;
using MelvoLor;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class OnlineTests : SceneTest
    {
        /// <summary>
        /// xUnit makes a new instance of the class for every test, so each test gets its own server
        /// and its own ports.
        /// </summary>
        readonly GameServer server = new GameServer(GameServer.DefaultDataFile);
        GameScene scene;

        /// <summary>
        /// There are nine lines, arranged as Good, Neutral and Evil rows, each in Lawful, Neutral,
        /// Chaotic order. Test 251 flattens Deva's quest text in that same order, and the other
        /// tests accept any one of the lines.
        /// </summary>
        static readonly string[] DevaLines =
        {
            "Welcome, young spirit. The bridge is safe with you.", "Welcome, young spirit. Walk where you will.", "Welcome, young spirit! Run, if you like.",
            "You have arrived as the book foretold.", "You are here. Let us begin.", "Here already? Then let us begin.",
            "You will obey the bridge's rules, spirit.", "Another spirit. Try not to fall.", "Fall or cross, spirit, I do not care.",
        };

        /// <summary>
        /// A udpPort of 0 falls back to the server's UDP port. Passing firstFrame false returns
        /// right after Build, so a test can inspect what exists before any frame has run.
        /// </summary>
        GameScene StartOnline(string name = "Aria", int udpPort = 0, bool firstFrame = true)
        {
            // Both ids come from the name: "Aria" gives the private id "private-aria" and the
            // public id "aria".
            scene = GameScene.Build(new OnlineOptions
            {
                TcpPort = server.TcpPort,
                UdpPort = udpPort == 0 ? server.UdpPort : udpPort,
                Name = name,
                PrivateId = "private-" + name.ToLowerInvariant(),
                PublicId = name.ToLowerInvariant(),
                Zone = 1,
                Section = 3,
            });
            if (!firstFrame)
            {
                return scene;
            }
            // In the game, the launcher's version check is answered before the game scene starts.
            FieldInfo received = typeof(DratelinNet_TCP_Component).GetField("received", BindingFlags.Instance | BindingFlags.NonPublic);
            // The private "received" queue is read through reflection, with a wait of up to 5000
            // ms for it to hold a message. The SpinUntil result is not checked, so the frame still
            // runs after a timeout.
            SpinWait.SpinUntil(() => !((ConcurrentQueue<string>)received.GetValue(Dratelin_Net._Script.tcpComponent)).IsEmpty, 5000);
            EngineHost.Frame();
            return scene;
        }

        /// <summary>
        /// The device user is looked up by its public id, so this throws KeyNotFoundException until
        /// that user has been added to the dictionary.
        /// </summary>
        Entity DeviceUser => scene.World.DataBase.GameWorld_UsersEntities_Dictionary[scene.World.DeviceUser_PublicID];
        Dictionary<string, Entity> Npcs => scene.Launcher.gameWorld_Dictionaries.GameWorld_NPCEntities_Dictionary;

        /// <summary>
        /// Counts the input frames that the device user's sender still holds while it waits for
        /// acknowledgment.
        /// </summary>
        int AwaitingFrames() => FrameQueue(DeviceUser.thisGlobalUser, "Input_Frames_Awaiting_Acknowledgment").Count;

        [Fact]
        public void Online_start_spawns_the_device_user_from_its_private_id_under_its_public_id()
        {
            StartOnline();

            Assert.Contains("Application State [Online]", scene.ChatText.text);
            Assert.True(scene.World.isOnline);
            Assert.Same(scene.Launcher.gameWorld_Dictionaries, scene.World.DataBase);
            Assert.Equal("aria", scene.World.DeviceUser_PublicID);
            Assert.Equal("private-aria", DeviceUser.IdentityData.ID);
            Assert.Equal("Aria", DeviceUser.IdentityData.NAME);
            Assert.True(DeviceUser.thisGlobalUser.isDeviceUser);
            Assert.Equal(3, DeviceUser.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Section_Number);
            Assert.False(scene.Preview.DefaultCamera.gameObject.activeSelf);
            Assert.True(scene.World.scene_Transition_Manager.isLoading);
        }

        [Fact]
        public void Online_the_hidden_cursor_locks_and_a_toggle_over_the_ui_is_ignored()
        {
            StartOnline();
            scene.Ui._Mouse_Cursor.Hide_Mouse_Curser();
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            EngineHost.PointerOverUi = true;
            scene.Ui._Mouse_Cursor.Show_or_Hide_Cursor();
            Assert.False(Cursor.visible);

            EngineHost.PointerOverUi = false;
            scene.Ui._Mouse_Cursor.Show_or_Hide_Cursor();
            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
        }

        [Fact]
        public void Inputs_reach_the_server_in_frames_of_four_with_ack_numbers_cycling_1_to_11()
        {
            StartOnline();

            // 48 inputs make twelve frames of four, one more than the eleven ack numbers, so the
            // ack number is seen to wrap.
            Assert.True(EngineHost.RunUntil(() => server.ReceivedInputs.Count >= 48, 3000));

            (string user, float ackNo, float seqNo)[] inputs = server.ReceivedInputs.Take(48).ToArray();
            Assert.All(inputs, input => Assert.Equal("private-aria", input.user));
            for (int i = 0; i < 48; i++)
            {
                // The frame index is i / 4, with the ack number cycling 1 to 11 and the sequence
                // number 0 to 3. For example, i = 40 gives (11, 0), and i = 44 gives 11 % 11 + 1 =
                // 1, so the ack number wraps to 1.
                Assert.Equal((i / 4 % 11 + 1, i % 4), ((int)inputs[i].ackNo, (int)inputs[i].seqNo));
            }
        }

        [Fact]
        public void Snapshots_are_acknowledged_in_order_apply_progress_swap_cameras_and_bring_in_other_users()
        {
            StartOnline("Bram");
            GameObject launcherCamera = IxvaVo.LoginClient._Script.LauncherCamera;

            // Level 5, 120 EXP and section 2 come from the server's snapshots. Reaching them shows
            // the snapshots were applied after the start values (section 3).
            Assert.True(EngineHost.RunUntil(() => DeviceUser.IdentityData.Character.Life_Progress.LEVEL == 5, 3000));
            Assert.Equal(120, DeviceUser.IdentityData.Character.Life_Progress.EXP);
            Assert.Equal(2, DeviceUser.IdentityData.Character.GameWorld_Location.BODY_LOCATION.Zone_Section_Number);
            Assert.False(launcherCamera.activeSelf);
            Assert.True(DeviceUser.thisGlobalUser._NetworkCamera.isActiveAndEnabled);
            Assert.False(scene.World.scene_Transition_Manager.isLoading);

            using UdpClient otherClient = new UdpClient("127.0.0.1", server.UdpPort);
            // Another socket sends an input as private-aria while the device user is "bram". The
            // test expects the client to add a second user under the public id "aria" at that
            // pose.
            byte[] input = Encoding.UTF8.GetBytes("{\"_id\":\"private-aria\",\"event_name\":\"GlobalUserInput\",\"AckNo\":1,\"SeqNo\":0,\"pos\":[4,0,7],\"rot\":[0,90,0]}");
            otherClient.Send(input, input.Length);

            Assert.True(EngineHost.RunUntil(() => scene.World.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey("aria"), 3000));
            Entity other = scene.World.DataBase.GameWorld_UsersEntities_Dictionary["aria"];
            // The wait result is ignored here because the next assert reports the actual position
            // if it was never reached.
            EngineHost.RunUntil(() => other.transform.position == new Vector3(4, 0, 7), 500);
            Assert.Equal(new Vector3(4, 0, 7), other.transform.position);
            Assert.Equal(90, other.transform.eulerAngles.y, 3);
            Assert.False(other.thisGlobalUser.isDeviceUser);

            EngineHost.RunFrames(100);
            // After 100 more frames, the snapshots must keep acknowledging inputs so that no more
            // than two frames stay waiting.
            Assert.True(AwaitingFrames() <= 2);
        }

        /// <summary>
        /// A loopback UDP socket that plays the server's part for the test.
        /// </summary>
        sealed class TestUdpServer : IDisposable
        {
            /// <summary>
            /// Binding to port 0 lets the OS pick a free loopback port, which Port reads back for
            /// StartOnline.
            /// </summary>
            readonly UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            public readonly ConcurrentQueue<JObject> Received = new ConcurrentQueue<JObject>();
            IPEndPoint client;

            public TestUdpServer()
            {
                // A background thread parses each datagram as JSON and records its sender as
                // client, so Send replies to whoever sent last. Closing the socket ends the
                // blocking Receive with an exception, which ends the thread quietly.
                new Thread(() =>
                {
                    try
                    {
                        IPEndPoint from = null;
                        for (byte[] datagram = socket.Receive(ref from); datagram.Length > 0; datagram = socket.Receive(ref from))
                        {
                            Received.Enqueue(JObject.Parse(Encoding.UTF8.GetString(datagram)));
                            client = from;
                        }
                    }
                    catch (SocketException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)socket.Client.LocalEndPoint).Port;

            public void Send(string json)
            {
                byte[] datagram = Encoding.UTF8.GetBytes(json);
                // This needs client to be set, which is why StartOnlineWithTestUdpServer waits for
                // four inputs before a test can call Send.
                socket.Send(datagram, datagram.Length, client);
            }

            public void Dispose() => socket.Close();
        }

        /// <summary>
        /// Starts online with the test's own UDP server, once the first frame of four inputs has reached it.
        /// </summary>
        TestUdpServer StartOnlineWithTestUdpServer()
        {
            TestUdpServer udp = new TestUdpServer();
            StartOnline(udpPort: udp.Port);
            Assert.True(EngineHost.RunUntil(() => udp.Received.Count >= 4, 3000));
            return udp;
        }

        /// <summary>
        /// Builds a snapshot with frame number NSFNo, the replied ack and sequence pair R_ANo_SNo,
        /// and one user "ghost" placed at (1, 0, 1) in zone 1, section 1.
        /// </summary>
        static string GhostSnapshot(int frameNo, int ackNo, int seqNo) =>
            "{\"NSFNo\":" + frameNo + ",\"SS_Sz\":1,\"R_ANo_SNo\":[" + ackNo + "," + seqNo + "],\"SnapShot_Array\":[{\"id\":\"ghost\",\"Body_Location\":{\"ZONE_NUMBER\":1,\"ZONE_SECTION_NUMBER\":1,\"POSITION\":{\"x\":1,\"y\":0,\"z\":1},\"ROTATION\":{\"x\":0,\"y\":0,\"z\":0}}}]}";

        [Fact]
        public void A_reply_out_of_order_is_ignored_and_the_next_in_order_one_is_rendered()
        {
            using TestUdpServer udp = StartOnlineWithTestUdpServer();

            // The pair (1, 1) is not the reply the client expects first. After about 30 ms of
            // frames, no ghost may exist.
            udp.Send(GhostSnapshot(1, 1, 1));
            EngineHost.RunUntil(() => false, 30);
            Assert.False(scene.World.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey("ghost"));

            // Frame 2 replying to (1, 0) is the in-order reply, so ghost must appear.
            udp.Send(GhostSnapshot(2, 1, 0));
            Assert.True(EngineHost.RunUntil(() => scene.World.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey("ghost"), 500));
        }

        [Fact]
        public void A_frame_number_out_of_order_is_reported_missing_and_the_expected_one_is_still_rendered()
        {
            using TestUdpServer udp = StartOnlineWithTestUdpServer();

            // Frame 1 is rejected as in the test above, and frame 5 then jumps past 2, so the
            // client logs frame 2 as missing.
            udp.Send(GhostSnapshot(1, 1, 1));
            udp.Send(GhostSnapshot(5, 1, 0));

            Assert.True(EngineHost.RunUntil(() => Log.Contains("2==> is Missing_and should be be requested"), 500));
            udp.Send(GhostSnapshot(2, 1, 0));
            Assert.True(EngineHost.RunUntil(() => scene.World.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey("ghost"), 500));
        }

        [Fact]
        public void A_missing_packet_message_sends_that_input_again()
        {
            using TestUdpServer udp = StartOnlineWithTestUdpServer();
            // The third datagram is ack 1, sequence 2, following the cycle checked in the inputs
            // test.
            JObject original = udp.Received.ElementAt(2);

            udp.Send("{\"missingPacket\":{\"AckNo\":1,\"SeqNo\":2}}");

            // The resend counts as a second datagram with the same pair, and it must match the
            // first one text for text.
            Assert.True(EngineHost.RunUntil(() => udp.Received.Count(p => (int)p["AckNo"] == 1 && (int)p["SeqNo"] == 2) == 2, 500));
            JObject resent = udp.Received.Where(p => (int)p["AckNo"] == 1 && (int)p["SeqNo"] == 2).Last();
            Assert.Equal(original.ToString(), resent.ToString());
        }

        [Fact]
        public void A_major_update_installs_the_server_npcs_and_creates_their_quest()
        {
            StartOnline("Bram");

            // Orin's quest arrives in the major update with chapter 1, page 2 and a single W key
            // task.
            Assert.True(EngineHost.RunUntil(() => Npcs.ContainsKey("Orin") && Npcs["Orin"].IdentityData.Quests.Count == 1, 1000));
            Quest orinsQuest = Npcs["Orin"].IdentityData.Quests[0];
            Assert.Equal(("1", "2"), (orinsQuest.Chapter, orinsQuest.Page));
            Assert.Equal(new[] { "W" }, orinsQuest.task[0].keyCode_listener.taskActionKeys.Select(k => k.keyToBePressed));

            Entity deva = Npcs["Deva"];
            Assert.Equal("NPC", deva.IdentityData.TYPE);
            Quest quest = deva.IdentityData.Quests[0];
            Assert.Equal(("1", "1", "The Beginner's Bridge"), (quest.Chapter, quest.Page, quest.Title));
            Assert.Equal("Answer Deva, then walk to the gate.", quest.Summary);
            Assert.Equal(2, quest.task.Count);
            Quest_Task_Action lines = quest.task[0].task_Dailogue_Interaction.Avatar_Text_Line;
            // Each alignment's first line is taken in Good, Neutral, Evil order, crossed with
            // Lawful, Neutral, Chaotic, to match DevaLines.
            Assert.Equal(DevaLines, new[] { lines.Good, lines.Neutral, lines.Evil }.SelectMany(a => new[] { a.Lawful[0], a.Neutral[0], a.Chaotic[0] }));
            Assert.Equal(new[] { "W", "D" }, quest.task[1].keyCode_listener.taskActionKeys.Select(k => k.keyToBePressed));
        }

        [Fact]
        public void A_patch_update_is_only_logged()
        {
            // A saved Current_Update_Version of "1.0.0" makes the server's update a patch, which
            // is only logged and installs no NPCs.
            PlayerPrefs.SetString("GameWorldDataBase", "{\"Current_Update_Version\":\"1.0.0\"}");

            StartOnline("Bram");

            Assert.True(EngineHost.RunUntil(() => Log.Contains("Start ienum for patch"), 500));
            Assert.Empty(Npcs);
        }

        [Fact]
        public void Saved_npcs_load_back_on_the_next_check_and_the_update_rebuilds_their_tasks()
        {
            // A first session installs Deva and saves on quit; the prefs are then read back from
            // their file, as a new process would, and a second session starts.
            StartOnline();
            Assert.True(EngineHost.RunUntil(() => Npcs.ContainsKey("Deva") && Npcs["Deva"].IdentityData.Quests.Count == 1, 1000));
            // Quitting saves the data and must also unhook the TCP message listener. The null
            // check below proves the handler was removed.
            Application.Quit();
            FieldInfo listeners = typeof(DratelinNet_TCP_Component).GetField(nameof(DratelinNet_TCP_Component.OnMelvoLorMessageReceived), BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Null(listeners.GetValue(Dratelin_Net._Script.tcpComponent));
            EngineHost.UnloadScene();
            PlayerPrefs.Folder = PrefsFolder;
            Log.Clear();

            // Check_GameVersion loads the save before the first frame, and the update comes after it.
            StartOnline(firstFrame: false);
            // No frame has run yet, so Deva and her two tasks can only have come from the saved
            // prefs.
            Assert.True(Npcs.ContainsKey("Deva"));
            Assert.Equal(2, Npcs["Deva"].IdentityData.Quests[0].task.Count);
            Assert.Equal(DevaLines[0], Npcs["Deva"].IdentityData.Quests[0].task[0].task_Dailogue_Interaction.Avatar_Text_Line.Good.Lawful[0]);

            // The later update finds the saved quest, logs that it is updating it, and rebuilds
            // its task list. The tasks must still be two, with the same text and keys.
            Assert.True(EngineHost.RunUntil(() => Log.Contains("Updating Existing Quest"), 1000));
            List<Task> tasks = Npcs["Deva"].IdentityData.Quests[0].task;
            Assert.Equal(2, tasks.Count);
            Assert.Equal(DevaLines[0], tasks[0].task_Dailogue_Interaction.Avatar_Text_Line.Good.Lawful[0]);
            Assert.Equal(new[] { "W", "D" }, tasks[1].keyCode_listener.taskActionKeys.Select(k => k.keyToBePressed));
        }

        [Fact]
        public void Quitting_without_the_network_still_saves()
        {
            // As in a game that never made the network object.
            Dratelin_Net._Script = null;
            GameScene.Build();
            Launcher_Update_Manager launcher = new GameObject("Launcher_Update_Manager").AddComponent<Launcher_Update_Manager>();
            launcher.gameWorld_Dictionaries = ScriptableObject.CreateInstance<GameWorld_Dictionaries>();
            // Check_GameVersion is called directly on a hand-made launcher with empty
            // dictionaries, and one frame follows.
            launcher.Check_GameVersion();
            EngineHost.Frame();

            Application.Quit();

            Assert.Contains("SAVED GAME DATA", Log);
        }

        [Fact]
        public void The_online_intro_types_one_of_devas_lines()
        {
            StartOnline();

            Assert.True(EngineHost.RunUntil(() => scene.Ui._AutoTyper.doneTyping, 3000));

            // The typed intro must equal one of the nine lines exactly.
            Assert.Contains(scene.Ui._Dialogue_Menu_Ui_Panel.dialogueText.text, DevaLines);
        }

        public override void Dispose()
        {
            // The scene is torn down before the server, so the client's sockets close before the
            // server's sockets do.
            base.Dispose();
            server.Dispose();
        }
    }
}
