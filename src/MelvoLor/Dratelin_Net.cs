using System;
using UnityEngine;

namespace MelvoLor
{
    /// <summary>
    /// The client's connection to the game server.
    /// </summary>
    public class Dratelin_Net : MonoBehaviour
    {
        public static Dratelin_Net _Script;

        public bool Connected;

        [Header("Game server")]
        public string serverHost = "127.0.0.1";
        public int tcpPort;
        public int udpPort;

        public DratelinNet_TCP_Component tcpComponent = new DratelinNet_TCP_Component();
        public DratelinNet_UDP_Component udpComponnet = new DratelinNet_UDP_Component();

        void OnEnable()
        {
            if (_Script == null)
            {
                _Script = this;
            }
        }

        public void Emit(object packet)
        {
        }
    }

    /// <summary>
    /// The reliable channel: one JSON object a line.
    /// </summary>
    public class DratelinNet_TCP_Component
    {
        public event Action<string, DratelinNetEvent_TCP> OnMelvoLorMessageReceived;
    }

    /// <summary>
    /// The unreliable channel: one JSON object a datagram.
    /// </summary>
    public class DratelinNet_UDP_Component
    {
        public void Send(object packet)
        {
        }
    }

    /// <summary>
    /// One message received from the server, read as JSON on demand.
    /// </summary>
    public abstract class DratelinNetEvent
    {
        readonly string message;
        JSONObject parsed;

        protected DratelinNetEvent(string message)
        {
            this.message = message;
        }

        public JSONObject data()
        {
            return parsed ??= new JSONObject(message);
        }
    }

    public class DratelinNetEvent_TCP : DratelinNetEvent
    {
        public DratelinNetEvent_TCP(string message) : base(message) { }
    }

    public class DratelinNetEvent_UDP : DratelinNetEvent
    {
        public DratelinNetEvent_UDP(string message) : base(message) { }
    }

    /// <summary>
    /// A request from the server for a packet it did not receive.
    /// </summary>
    public class Missing_Udp_PacketRequest
    {
    }
}
