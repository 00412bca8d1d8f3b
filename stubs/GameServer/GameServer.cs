// Stand-in for the game's server (not its code): a plain loopback server that answers the
// client's messages from its data file, server-data.json beside it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>
    /// TCP, one JSON object a line: the game version check and the NPCs' quest documents. UDP, one
    /// JSON object a datagram: each user input moves its user and gets one snapshot back.
    /// </summary>
    public sealed class GameServer : IDisposable
    {
        const int FramesPerCycle = 11;

        readonly JObject data;
        readonly TcpListener listener;
        readonly UdpClient udp;
        readonly object gate = new object();
        readonly Dictionary<string, JObject> usersByPrivateId;
        readonly Dictionary<string, (float[] pos, float[] rot)> poses = new Dictionary<string, (float[], float[])>();
        readonly Dictionary<IPEndPoint, int> framesSent = new Dictionary<IPEndPoint, int>();
        readonly ConcurrentBag<TcpClient> clients = new ConcurrentBag<TcpClient>();

        /// <summary>Each user input received: the user's private ID, AckNo and SeqNo.</summary>
        public readonly ConcurrentQueue<(string user, float ackNo, float seqNo)> ReceivedInputs = new ConcurrentQueue<(string, float, float)>();

        public int TcpPort => ((IPEndPoint)listener.LocalEndpoint).Port;
        public int UdpPort => ((IPEndPoint)udp.Client.LocalEndPoint).Port;

        public static string DefaultDataFile => Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "server-data.json");

        /// <summary>Listens on loopback; a port of 0 picks a free one.</summary>
        public GameServer(string dataFile, int tcpPort = 0, int udpPort = 0)
        {
            data = JObject.Parse(File.ReadAllText(dataFile));
            usersByPrivateId = data["users"].Children<JObject>().ToDictionary(u => (string)u["private_id"]);
            listener = new TcpListener(IPAddress.Loopback, tcpPort);
            listener.Start();
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            new Thread(Accept) { IsBackground = true }.Start();
            new Thread(ReceiveInputs) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            int tcpPort = args.Length > 0 ? int.Parse(args[0]) : 0;
            int udpPort = args.Length > 1 ? int.Parse(args[1]) : 0;
            using GameServer server = new GameServer(DefaultDataFile, tcpPort, udpPort);
            Console.WriteLine("Game server stand-in on 127.0.0.1, TCP port " + server.TcpPort + ", UDP port " + server.UdpPort);
            Thread.Sleep(Timeout.Infinite);
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    JObject reply = Answer(JObject.Parse(line));
                    if (reply != null)
                    {
                        writer.WriteLine(reply.ToString(Formatting.None));
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        JObject Answer(JObject message)
        {
            if ((string)message["event_name"] != "GameClient_GameBook_Message")
            {
                return null;
            }
            switch ((string)message["request"])
            {
                case "compareGameVersion":
                    string version = (string)data["game_version"];
                    return new JObject
                    {
                        ["event_name"] = "GameClient_GameBook_Callback",
                        ["meta_data"] = new JObject
                        {
                            ["updateType"] = (string)message["game_version"] == version ? "patch" : "major",
                            ["version"] = version,
                        },
                        ["update"] = new JObject { ["NPC_IDs"] = new JArray(((JObject)data["npcs"]).Properties().Select(p => p.Name)) },
                    };
                case "Get_Npc_Document":
                    if (!(data["npcs"][(string)message["entity_ID"]] is JObject document))
                    {
                        return null;
                    }
                    JObject reply = (JObject)document.DeepClone();
                    reply.AddFirst(new JProperty("event_name", "NPC_Data_Callback"));
                    return reply;
                default:
                    return null;
            }
        }

        void ReceiveInputs()
        {
            try
            {
                IPEndPoint from = null;
                // A closed socket ends the wait with an empty datagram.
                for (byte[] datagram = udp.Receive(ref from); datagram.Length > 0; datagram = udp.Receive(ref from))
                {
                    JObject input = JObject.Parse(Encoding.UTF8.GetString(datagram));
                    if ((string)input["event_name"] != "GlobalUserInput" || !usersByPrivateId.ContainsKey((string)input["_id"]))
                    {
                        continue;
                    }
                    byte[] snapshot = Encoding.UTF8.GetBytes(Snapshot(input, from).ToString(Formatting.None));
                    udp.Send(snapshot, snapshot.Length, from);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// The sender's user takes the input's pose; the snapshot holds every user who has sent
        /// input, and a client's first one also its own user's progress and movement stats.
        /// </summary>
        JObject Snapshot(JObject input, IPEndPoint from)
        {
            lock (gate)
            {
                string privateId = (string)input["_id"];
                ReceivedInputs.Enqueue((privateId, (float)input["AckNo"], (float)input["SeqNo"]));
                poses[privateId] = (input["pos"].ToObject<float[]>(), input["rot"].ToObject<float[]>());

                bool first = !framesSent.TryGetValue(from, out int sent);
                framesSent[from] = sent + 1;

                JArray users = new JArray();
                foreach (KeyValuePair<string, (float[] pos, float[] rot)> pose in poses)
                {
                    JObject user = usersByPrivateId[pose.Key];
                    JObject entry = new JObject
                    {
                        ["id"] = user["public_id"],
                        ["Body_Location"] = new JObject
                        {
                            ["ZONE_NUMBER"] = user["zone"],
                            ["ZONE_SECTION_NUMBER"] = user["section"],
                            ["POSITION"] = Vector(pose.Value.pos),
                            ["ROTATION"] = Vector(pose.Value.rot),
                        },
                    };
                    if (first && pose.Key == privateId)
                    {
                        entry["Life_Progress"] = new JObject { ["LEVEL"] = (int)user["level"], ["EXP"] = (int)user["exp"] };
                        entry["Character_Body_Movement_Stat"] = user["movement"];
                    }
                    users.Add(entry);
                }

                return new JObject
                {
                    ["NSFNo"] = sent % FramesPerCycle + 1,
                    ["SS_Sz"] = users.Count,
                    ["R_ANo_SNo"] = new JArray(input["AckNo"], input["SeqNo"]),
                    ["SnapShot_Array"] = users,
                };
            }
        }

        static JObject Vector(float[] v) => new JObject { ["x"] = v[0], ["y"] = v[1], ["z"] = v[2] };

        public void Dispose()
        {
            listener.Stop();
            udp.Close();
            foreach (TcpClient client in clients)
            {
                client.Close();
            }
        }
    }
}
