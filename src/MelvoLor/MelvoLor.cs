/*
 * Declares client networking records: a frame-rate choice and a container that tracks the next
 * expected frame, whether a packet is missing and its number, with a queue of received UDP
 * acknowledgements. A snapshot holds an entity's position with an animation name and its start and
 * end values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using System.Net.WebSockets;

namespace MelvoLor
{
    #region enums

    public enum NeverRageGameClient_FPS
    {
        SixtyFPS,
        ThirtyFPS
    }


    #endregion

    #region  struct

    [SerializeField]
    public struct InComingPacketContainer
    {
        public float expectedFrameNo;
        public bool IsIncomingPacketMissing;
        public float MissingPacket_ID_Number;
        public System.Collections.Generic.Queue<DratelinNetEvent_UDP> received_Ack;
    }

    [System.Serializable]
    public struct Incoming_Udp_SnapShotData_Position_Action
    {
        public Vector3 SnapShot_Position;
        public string Animation;
        public float  Animation_start;
        public float Animation_end;
    }

    #endregion

}
