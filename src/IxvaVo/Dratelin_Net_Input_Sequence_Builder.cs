using MelvoLor;
using MelvoLor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace IxvaVo
{
    /// <summary>
    /// Because this is a struct, copies of it carry their own queues and counters, so the looping
    /// tasks started in Set_Default_Values act on the instance they were started from.
    /// </summary>
    [Serializable]
    public struct DratelinNet_GameClient_IO_Manager
    {
        GlobalUser thisGlobalUser;

        /// <summary>
        /// (If False) Delegates when/how User IO Inputs are delegated To Server
        /// False (Isolated) - The privilege User has 100% control over his/HER Game play
        /// True (Online) - The Network Server will render/report Users state At least 95% of the time
        /// </summary>
        bool connected;
        public bool Connected
        {
            readonly get => connected;
            set => connected = value;
        }

        /// <summary>
        /// FrameSequence Value is Calculated by PreReqFN(DelayPeakValue)+InputProccessingDelay
        /// FrameSequence is Synchronized With The Network Server Frame Number (If false)
        /// If FrameSequenceTime happens to be Greatherthan the Servers FrameNo, 
        /// Then The Client Must Accept The Network Servers (BroadCasts)
        /// </summary>
        bool isNetCodeFrameSynced;
        public bool IsNetCodeFrameSynced
        {
            readonly get => isNetCodeFrameSynced;
            set => isNetCodeFrameSynced = value;
        }

        float NetFrame_Expected_Ack_Number;

        [ReadOnly_Utility] public NeverRageGameClient_FPS client_FPS;

        [ReadOnly_Utility] public bool Pinging, PONG;

        public int udp60FPSTICK_RATE, udp30FPSTICK_RATE, TickRate;

        public int udpPingCoolDown; 

        public float Required_Stabilized_Game_Unity_Update_FPS_Minimum_Value;
        public float UserDevice_Default_Screen_FPS;

        [SerializeField, ReadOnly_Utility] float udpRTT; //roundTrip receipt arrival of incomming packets against server ack

        public DateTime currentPingTime;
        public InComingPacketContainer inComing_UDP_PacketContainer;
        public int defaultSendRecieve_AckSize;

        /// <summary>
        /// Cool Down is (Amt) - of Incoming Packets before reset
        /// if cool down is reached <inComingPacketSize.count 'CANT BE MATCHED WITH EXPECTEDFRAMENO'>
        /// then Cool down is reset 
        /// if cool down is reached <inComingPacketSize.count 'CAN BE MATCHED WITH EXPECTEDFRAMENO'>
        /// Request MissingServerPacket and Client Continues
        /// after cooldown is reached inComingPackets are dequeued 
        /// cooldown is reset
        /// </summary>
        [ReadOnly_Utility] public float coolDownBefore_IncomingPgkContainer_Reset;

        /// <summary>
        /// should be order and does not need a frame assignment in sender.Ack or Receiver._FrameCount 
        /// </summary>
        public Queue<DratelinNetEvent_UDP> Network_UDP_Packets_Recieved_Events;

        /// <summary>
        /// needs the AckNumber to resend more precicesly/more efficiently
        /// </summary>
        public Queue<Missing_Udp_PacketRequest> Incoming_Request_For_Missing_UDP_Packets;

        /// <summary>
        /// Network Server Recieved Frame Number. Used To Stablize Surrounding NetworkMechainisms
        /// </summary>
        public float NetworkServerFrameNumber;

        Queue<DratelinNet_Frame> DeviceUser_Input_Udp_Send_Queue; 
        Queue<DratelinNet_Frame> Input_Frames_Awaiting_Acknowledgment; 

        /// <summary>
        ///ensures on the server that the packets are acknowledged (In Sequence) in the Network_Server_Client_Input_Queue
        ///in tvv-- the second ack number is ensured of dequeuing in the 60 Ticks to complete the cycle
        /// </summary>
        [ReadOnly_Utility] public int sendQueue_AckSequenceNumber;

        float SeqNo;

        int PkgSize;

        //user device input at 60fpsMax-> speech Reconition
        //client server input tick Rate ->...

        private async Task Set_Interval_Handle_Device_User_System_Inputs_In_Dratelin_Net_Detached_Update_Frame()
        {
            try
            {
                await Task.Yield();
                // Both loops run until thisGlobalUser becomes null: each runs on its own copy of
                // this struct, and every copy sees the user as null once it is destroyed.
                while (thisGlobalUser != null)
                {
                    // A frame is sent only when it holds exactly 4 inputs and the tick counter
                    // allows it, so a partly filled frame waits in the queue.
                    if (isTime_For_RRT_PING_PONG_FrameRate_TICK()
                        && DeviceUser_Input_Udp_Send_Queue.Count > 0
                        && DeviceUser_Input_Udp_Send_Queue.Peek().Frame_Input_Sequence_Renderers.Count == 4)
                    {
                        // The ack number cycles 1 to defaultSendRecieve_AckSize; with 11 it runs
                        // 1, 2, ... 11, then 1 again, so it is never 0 once sending starts.
                        if (sendQueue_AckSequenceNumber < defaultSendRecieve_AckSize)
                            sendQueue_AckSequenceNumber++;
                        else
                            sendQueue_AckSequenceNumber = 1;

                        // The frame is dequeued before the capacity check, so when 199 frames
                        // already await acknowledgment this frame is dropped, not kept for later.
                        DratelinNet_Frame DeviceUser_Input_Update = DeviceUser_Input_Udp_Send_Queue.Dequeue();

                        // The limit of 199 keeps the awaiting queue under the capacity of 200 it
                        // was created with.
                        if (Input_Frames_Awaiting_Acknowledgment.Count < 199)
                            await Set_Interval_TICK(DeviceUser_Input_Update, sendQueue_AckSequenceNumber);
                        else
                        {
                            thisGlobalUser.transform.position = new Vector3(22.077f, 106.95f, 164.377f);
                            if (GameWorld._Script.isDebugMode_Enabled)
                                Debug.Log(DeviceUser_Input_Update.Frame_Input_Sequence_Renderers.Count.ToString() + "Not Sending Any InputSeq");
                        }
                    }
                    // Yields for about one millisecond per pass so the loop does not block the
                    // caller; the tick counter therefore advances per pass, not per rendered
                    // frame.
                    await Task.Delay(1);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// We get the Sendig Values and isLocalMove from the ServerJsonValues
        /// </summary>
        public async Task Set_Interval_Handle_SnapShot_Duplication_And_Order()
        {
            try
            {
                if (thisGlobalUser == null && GameWorld._Script.isDebugMode_Enabled)
                    Debug.LogError("Global User is not referenced-for callbacks after data is handled");
                while (thisGlobalUser != null)
                {
                    //---> START PING && MISSING PACKET EVENT 
                    if (Network_UDP_Packets_Recieved_Events.Count > 0)
                    {
                        // Only one received event is handled per loop pass, so a burst of events
                        // is drained one per millisecond delay.
                        DratelinNetEvent_UDP packet = Network_UDP_Packets_Recieved_Events.Dequeue();
                        //----> if missing packet detected, resend packet to server
                        #region Incomming PacketMissing/IsSent Logic
                        if (packet.data().HasField("missingPacket"))
                        {
                            if (GameWorld._Script.isDebugMode_Enabled)
                                Debug.Log("missingPacket" + packet.data()["missingPacket"]["AckNo"].f + ":" + packet.data()["missingPacket"]["SeqNo"].f);
                            //check to see if there is equal ackSeqValue
                            bool isResent = false;
                            foreach (DratelinNet_Frame frame in Input_Frames_Awaiting_Acknowledgment)
                                foreach (Dratelin_Net_Input_Sequence_Renderer inputRenderers in frame.Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement)
                                {
                                    DratelinNet_UDP_GlobalUserInput_Sequence_Packet globalUserInputUdpPacket = inputRenderers.Predicted_Entities_Frame_State[GameWorld._Script.DeviceUser_PublicID];
                                    if (globalUserInputUdpPacket.AckNo == packet.data()["missingPacket"]["AckNo"].f
                                        && globalUserInputUdpPacket.SeqNo == packet.data()["missingPacket"]["SeqNo"].f
                                        && thisGlobalUser.isConnected && !isResent)
                                    {
                                        Dratelin_Net._Script.udpComponnet.Send(globalUserInputUdpPacket);
                                        // Only the oldest input with these numbers is sent again;
                                        // ack numbers repeat every 11 frames.
                                        isResent = true;
                                        break;
                                    }
                                }
                        }
                        #endregion
                        //----> if not the missing packet proceed as normal and run game as default
                        #region Handle Snapshot from Net Server
                        if (packet.data().HasField("NSFNo") && packet.data()["NSFNo"].str != string.Empty && packet.data().HasField("SS_Sz"))
                        {
                            /// <summary>
                            /// Just Assign Server Frame No to this client server function//2.20pm13feb23
                            /// </summary>
                            NetworkServerFrameNumber = packet.data()["NSFNo"].f;
                            //if we have just joined or recieved the first packet from server sync client to his NetFrame Number
                            if (inComing_UDP_PacketContainer.expectedFrameNo == 0 && !IsNetCodeFrameSynced && !inComing_UDP_PacketContainer.IsIncomingPacketMissing)
                            {
                                inComing_UDP_PacketContainer.expectedFrameNo = NetworkServerFrameNumber;
                                IsNetCodeFrameSynced = true;//we have now synced the newtorkFramenumber
                                if (GameWorld._Script.isDebugMode_Enabled)
                                    Debug.Log("A new NETSERVER User snapshot was received...NetCodeFrame is Synced");
                            }
                            if (IsNetCodeFrameSynced)
                            {
                                //1 if missing packet detected
                                if (NetworkServerFrameNumber != inComing_UDP_PacketContainer.expectedFrameNo)
                                {
                                    inComing_UDP_PacketContainer.IsIncomingPacketMissing = true;
                                    // Resetting to 0 then adding makes the missing id equal to the
                                    // expected frame number, e.g. expected 7 gives missing id 7.
                                    inComing_UDP_PacketContainer.MissingPacket_ID_Number = 0;
                                    inComing_UDP_PacketContainer.MissingPacket_ID_Number += inComing_UDP_PacketContainer.expectedFrameNo;
                                    thisGlobalUser.Write(inComing_UDP_PacketContainer.MissingPacket_ID_Number + "==> is Missing_and should be be requested");
                                    // Only this snapshot is skipped; the loop waits on for the
                                    // expected one.
                                    continue;
                                }
                                /// <summary>
                                /// continue the receipting server logic if there are no missing packets
                                /// </summary>
                                inComing_UDP_PacketContainer.received_Ack.Enqueue(packet);
                                //if we have reached this point that means then handle the snapshots-> 

                                if (packet.data().HasField("R_ANo_SNo"))
                                {
                                    float R_AckNo = packet.data()["R_ANo_SNo"][0].f;// == input.serverAckNo
                                    float R_SeqNo = packet.data()["R_ANo_SNo"][1].f;// == input.serverSeqNo

                                    // The reply is matched only against the oldest unacknowledged
                                    // input of the oldest frame, so acknowledgments must arrive in
                                    // send order; any other pair is ignored.
                                    if (Input_Frames_Awaiting_Acknowledgment.Count > 0 &&
                                        Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Count > 0 &&
                                        Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Peek().AckNo == R_AckNo &&
                                        Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Peek().SeqNo == R_SeqNo
                                        )
                                    {
                                        //Sent UserData To Game World And Confirm That Frame Has Been Acknowledgment appropriately As InputSequenceDataNeeded
                                        Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Peek().serverReconciliation = packet.data();
                                        GameWorld._Script.Render_Game_Play(Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Peek());
                                        if (GameWorld._Script.isDebugMode_Enabled)
                                            Debug.Log("Current AckNo" + Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Peek().AckNo +
                                                "SeqNO:" +
                                                Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Peek().SeqNo +
                                                "Matches:" + $"{R_AckNo}:{R_SeqNo}");
                                        //Dequeue_RelevantInputUpdate
                                        if (R_SeqNo == 3)
                                        {
                                            Input_Frames_Awaiting_Acknowledgment.Peek().isAcknowledge = true;
                                            Input_Frames_Awaiting_Acknowledgment.Dequeue(); //at this point the input has been dequeued
                                        }
                                        else
                                        {
                                            Input_Frames_Awaiting_Acknowledgment.Peek().Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Dequeue();
                                        }
                                    }
                                }
                                else
                                {
                                    if (GameWorld._Script.isDebugMode_Enabled)
                                        Debug.Log("NO R_aNo_SqNo on this snapshot");
                                    // A snapshot without an ack pair is still rendered, carrying
                                    // only the server data and no predicted input.
                                    Dratelin_Net_Input_Sequence_Renderer snapshotOnly
                                        = new Dratelin_Net_Input_Sequence_Renderer()
                                        {
                                            serverReconciliation = packet.data(),
                                        };
                                    GameWorld._Script.Render_Game_Play(snapshotOnly);
                                }
                                //after handling reconciliation - increase the incomming sequence 
                                inComing_UDP_PacketContainer.expectedFrameNo++;
                                //if expectedFrameNumber is higher than the Pkg Size
                                if (inComing_UDP_PacketContainer.expectedFrameNo > defaultSendRecieve_AckSize)
                                {
                                    inComing_UDP_PacketContainer.received_Ack.Clear(); //clear all validated incomming packets
                                    inComing_UDP_PacketContainer.expectedFrameNo = 1;
                                }
                            }
                        }
                        #endregion
                    }
                    //-----> END PING && MISSING PACKET EVENT 
                    await Task.Delay(1); //could be changed to netcodeAsynReceiptRate//differnt to registered framerate
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// sets default values for networking components related to NetF3 
        /// Tickrate and other client to client related rates of inputs 60ticks
        /// Device User Input related OutputPacketSizes 
        /// </summary>
        /// <param name="isOnline"></param>
        /// <param name="user"></param>
        public void Set_Default_Values(bool isOnline, GlobalUser user)
        {
            // Sets up queues, rates and counters, then starts both loops; it must run before
            // Emit_Unreliably_UserInput, which reads the send queue it creates.
            Connected = isOnline;

            thisGlobalUser = user;

            /// <summary>
            /// for initial testing of Each Users Client Tick(užik) Behaviour
            /// For
            /// </summary>
            thisGlobalUser.device_User_KeyBoard_Mouse_Input.can_runDratelinNetFrame = true;

            Input_Frames_Awaiting_Acknowledgment = new Queue<DratelinNet_Frame>(200);
            DeviceUser_Input_Udp_Send_Queue = new Queue<DratelinNet_Frame>();

            // Both the outgoing ack number and the expected incoming frame number wrap at this
            // size, so it must match the server's cycle.
            defaultSendRecieve_AckSize = 11; //according to server send Rate of 60ms rate (0-90 ticks is 4 send events)
            sendQueue_AckSequenceNumber = 0;

            inComing_UDP_PacketContainer = new InComingPacketContainer()
            {
                received_Ack = new Queue<DratelinNetEvent_UDP>(),
            };

            Network_UDP_Packets_Recieved_Events = new Queue<DratelinNetEvent_UDP>();

            Incoming_Request_For_Missing_UDP_Packets = new Queue<Missing_Udp_PacketRequest>();

            // Offline uses a shorter tick wait than online: with 60 FPS a send is allowed every
            // 5th check offline and every 9th online.
            if (!Connected)
                udp60FPSTICK_RATE = 4;
            else
                udp60FPSTICK_RATE = 8;
            udp30FPSTICK_RATE = 16;

            udpPingCoolDown = 0;
            TickRate = 0;
            client_FPS = NeverRageGameClient_FPS.SixtyFPS;
            coolDownBefore_IncomingPgkContainer_Reset = 0;
            // These calls start the loops at once; the stored tasks can be awaited to see them
            // finish when thisGlobalUser becomes null.
            Handle_Incoming_NetWorkServer_Input_SnapShot = Set_Interval_Handle_SnapShot_Duplication_And_Order();
            Handle_Device_User_System_Inputs = Set_Interval_Handle_Device_User_System_Inputs_In_Dratelin_Net_Detached_Update_Frame();
        }

        /// <summary>
        /// Manages Intervals Of Frame per second from Saming<br /> 
        /// Questions?<br /> 
        /// 1.Is Camera Static or In Motion?<br /> 
        /// 2.Is The User In motion?<br /> 
        /// 3.Is The User Queued To A Inistence Dungeon Session?<br /> 
        /// 4.DO This Other 3FPS in Comparison to 60FPS?<br /> 
        /// </summary>
        public bool isTime_For_RRT_PING_PONG_FrameRate_TICK()
        {
            // Counts calls and returns true once per rate+1 calls, e.g. with a rate of 8 calls 1
            // to 8 return false and call 9 returns true and resets the counter.
            if (client_FPS == NeverRageGameClient_FPS.SixtyFPS)
            {
                if (udpPingCoolDown < udp60FPSTICK_RATE)
                {
                    udpPingCoolDown++;
                    return false;
                }
                else
                {
                    udpPingCoolDown = 0;
                    return true;
                }
            }
            else
            {
                if (udpPingCoolDown < udp30FPSTICK_RATE)
                    udpPingCoolDown++;
                else
                {
                    udpPingCoolDown = 0;
                    return true;
                }
            }
            return false;
        }

        #region UDP INPUT CODE //input code has no coolDown or backup for final version so change priority to ack-resend
        private async Task Set_Interval_TICK(DratelinNet_Frame DeviceUser_Input_Update, int AckNo)
        {
            try
            {
                await Task.Yield();
                // SeqNo and PkgSize are fields, so sending two frames at once would mix their
                // numbering; the sending loop awaits each send before the next.
                SeqNo = 0;
                PkgSize = DeviceUser_Input_Update.Frame_Input_Sequence_Renderers.Count;
                DeviceUser_Input_Update.Default_Resent_Amount = 1;

                // Drains the frame's input queue, numbering inputs 0, 1, 2, 3 in send order and
                // moving each to the awaiting queue so it can be resent later.
                for (int i = DeviceUser_Input_Update.Frame_Input_Sequence_Renderers.Count; i > 0; i--)
                {
                    Dratelin_Net_Input_Sequence_Renderer userInput = DeviceUser_Input_Update.Frame_Input_Sequence_Renderers.Dequeue();
                    DratelinNet_UDP_GlobalUserInput_Sequence_Packet playerIoPkg = userInput.Predicted_Entities_Frame_State[GameWorld._Script.DeviceUser_PublicID];

                    playerIoPkg._id = thisGlobalUser._Entity.IdentityData.ID;
                    playerIoPkg.event_name = "GlobalUserInput";
                    playerIoPkg.data_type = "Client_Side_Data";
                    playerIoPkg.AckNo = AckNo;
                    playerIoPkg.SeqNo = SeqNo;
                    playerIoPkg.PkgSz = PkgSize;
                    userInput.SeqNo = playerIoPkg.SeqNo;
                    userInput.AckNo = playerIoPkg.AckNo;
                    DeviceUser_Input_Update.Frame_Input_Sequence_Renderers_Awaiting_Acknowledgement.Enqueue(userInput);
                    //send packet to server
                    if (thisGlobalUser.isConnected)
                        Dratelin_Net._Script.udpComponnet.Send(playerIoPkg);
                    SeqNo++;
                }
                // The frame joins the awaiting queue only after all its inputs are numbered, so
                // resend lookups find complete frames. Offline nothing was sent, so nothing waits
                // for an acknowledgment that never comes.
                if (thisGlobalUser.isConnected)
                    Input_Frames_Awaiting_Acknowledgment.Enqueue(DeviceUser_Input_Update);
                await Task.Delay(1);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        public Task Handle_Incoming_NetWorkServer_Input_SnapShot;
        public Task Broadcast_NetWorkServer_SnapShots_Locally;
        public Task Handle_Device_User_System_Inputs;

        //system of a check writes
        //im addding more packets
        /// <summary>
        /// user input get stored-> in case resent is needs
        /// </summary>
        /// <param name="packetClass"></param>
        public void Emit_Unreliably_UserInput(Dratelin_Net_Input_Sequence_Renderer packetClass)
        {
            //is the outputPacket has room for another input udp packet
            //true map this input to the given user input udp packet with his session(backupLog), and wait till his snapshot is reconciled
            if (DeviceUser_Input_Udp_Send_Queue.Count > 0 && DeviceUser_Input_Udp_Send_Queue.Peek().Frame_Input_Sequence_Renderers.Count < 4)
                DeviceUser_Input_Udp_Send_Queue.Peek().Frame_Input_Sequence_Renderers.Enqueue(packetClass);
            else
            {
                //enqueue new output sequence packet if the old one is full/not available
                if (DeviceUser_Input_Udp_Send_Queue.Count == 0 || DeviceUser_Input_Udp_Send_Queue.Last().Frame_Input_Sequence_Renderers.Count == 4)
                {
                    // A new frame is appended at the tail only when the tail is full, so at most
                    // one empty frame waits; an input that finds the head full is dropped below,
                    // which keeps what goes out current.
                    DeviceUser_Input_Udp_Send_Queue.Enqueue(new DratelinNet_Frame());
                }
                //set update logic
                bool isPlaced = false;
                if (DeviceUser_Input_Udp_Send_Queue.Count > 0)
                    foreach (DratelinNet_Frame frame in DeviceUser_Input_Udp_Send_Queue)
                    {
                        //get only the input sets involved
                        if (!isPlaced)
                        {
                            if (frame.Frame_Input_Sequence_Renderers.Count < 4)
                                DeviceUser_Input_Udp_Send_Queue.Peek().Frame_Input_Sequence_Renderers.Enqueue(packetClass);
                            else
                                return;
                            isPlaced = true;
                        }
                    }
            }
        }
        #endregion
    }
    /// <summary>
    /// One player input plus predicted entity states keyed by public ID; AckNo and SeqNo are set
    /// when sent and serverReconciliation when the server answers.
    /// </summary>
    public class Dratelin_Net_Input_Sequence_Renderer
    {
        public JSONObject serverReconciliation;
        public float SeqNo;
        public float AckNo;

        //Native Unity Replacement
        public Dictionary<string, DratelinNet_UDP_GlobalUserInput_Sequence_Packet> Predicted_Entities_Frame_State;

        /// <summary>
        /// Hack-By-Pass/Determine If Is This Is Courect?
        /// </summary>
        public bool Is_Input_Sequence_Acknowledged;
    }
}
