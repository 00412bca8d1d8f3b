using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using IxvaVo;
using UnityEngine;

namespace MelvoLor
{
    /// <summary>
    /// The client's connection to the game server: TCP for messages that must arrive, one JSON
    /// object a line, and UDP for the device user's input and the server's snapshots, one JSON
    /// object a datagram. It connects as it is enabled, so Connected is known before the game
    /// world starts, and hands what arrives on to the game in Update, on the main thread.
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
                Connect();
            }
        }

        void Connect()
        {
            try
            {
                tcpComponent.Connect(serverHost, tcpPort);
                udpComponnet.Connect(serverHost, udpPort);
                Connected = true;
            }
            catch (SocketException e)
            {
                Debug.Log("Dratelin_Net could not reach the game server: " + e.Message);
            }
        }

        /// <summary>
        /// Raises each received line, and gives each received datagram to the device user's
        /// network manager; datagrams that come before the device user is spawned are dropped.
        /// </summary>
        void Update()
        {
            tcpComponent.Raise_Received_Messages();

            while (udpComponnet.TryReceive(out string datagram))
            {
                if (GameWorld._Script != null && GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary.ContainsKey(GameWorld._Script.DeviceUser_PublicID))
                {
                    GameWorld._Script.DataBase.GameWorld_UsersEntities_Dictionary[GameWorld._Script.DeviceUser_PublicID].thisGlobalUser._Network_Manager.Network_UDP_Packets_Recieved_Events.Enqueue(new DratelinNetEvent_UDP(datagram));
                }
            }
        }

        public void Emit(object packet)
        {
            tcpComponent.Send(JsonUtility.ToJson(packet));
        }

        void OnApplicationQuit()
        {
            tcpComponent.Close();
            udpComponnet.Close();
        }
    }

    /// <summary>
    /// The reliable channel: one JSON object a line. Lines are read on a thread of their own and
    /// raised, with their event_name, when the game asks.
    /// </summary>
    public class DratelinNet_TCP_Component
    {
        TcpClient client;
        StreamWriter writer;
        readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();

        public event Action<string, DratelinNetEvent_TCP> OnMelvoLorMessageReceived;

        public void Connect(string host, int port)
        {
            client = new TcpClient();
            client.Connect(host, port);
            NetworkStream stream = client.GetStream();
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            new Thread(() => Read(reader)) { IsBackground = true }.Start();
        }

        void Read(StreamReader reader)
        {
            try
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    received.Enqueue(line);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Send(string line)
        {
            writer.WriteLine(line);
        }

        public void Raise_Received_Messages()
        {
            while (received.TryDequeue(out string line))
            {
                DratelinNetEvent_TCP e = new DratelinNetEvent_TCP(line);
                OnMelvoLorMessageReceived?.Invoke(e.data()["event_name"]?.str, e);
            }
        }

        public void Close()
        {
            client?.Close();
        }
    }

    /// <summary>
    /// The unreliable channel: one JSON object a datagram, to and from the server only.
    /// </summary>
    public class DratelinNet_UDP_Component
    {
        UdpClient client;
        readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();

        public void Connect(string host, int port)
        {
            client = new UdpClient(host, port);
            new Thread(Receive) { IsBackground = true }.Start();
        }

        void Receive()
        {
            try
            {
                IPEndPoint from = null;
                // A closed socket ends the wait with an empty datagram.
                for (byte[] datagram = client.Receive(ref from); datagram.Length > 0; datagram = client.Receive(ref from))
                {
                    received.Enqueue(Encoding.UTF8.GetString(datagram));
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Send(object packet)
        {
            byte[] datagram = Encoding.UTF8.GetBytes(JsonUtility.ToJson(packet));
            client.Send(datagram, datagram.Length);
        }

        public bool TryReceive(out string datagram)
        {
            return received.TryDequeue(out datagram);
        }

        public void Close()
        {
            client?.Close();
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
