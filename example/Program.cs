// The host's part: builds the game scene and runs it, with the keys typed in the terminal as the
// keyboard, until the game quits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Runs the game in one loop: it feeds keys read on a background thread into the engine, steps
    /// a frame, releases expired keys, and reports which menus are open.
    /// </summary>
    public static class Program
    {
        /// <summary>A terminal sends no key-up: a typed key is held this many frames, or until typed again.</summary>
        const int HeldFrames = 12;

        public static int Main(string[] args)
        {
            OnlineOptions online = ParseOnline(args);
            GameScene scene = GameScene.Build(online);

            // Ctrl-C closes the window: the game quits on the frame thread, so it saves first.
            bool closing = false;
            // Cancelling the event keeps the process alive. The loop sees the flag and calls
            // Application.Quit on its own thread.
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                closing = true;
            };

            ConcurrentQueue<KeyCode> typed = new ConcurrentQueue<KeyCode>();
            // A background thread does not keep the process alive once Main returns. Its blocking
            // reads therefore cannot stop the program from exiting.
            Thread reader = new Thread(() => ReadKeys(typed)) { IsBackground = true };
            reader.Start();

            // Maps each pressed key to the number of frames left before it is released.
            Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
            string menus = "";
            while (!EngineHost.QuitRequested)
            {
                if (closing)
                {
                    Application.Quit();
                    break;
                }
                while (typed.TryDequeue(out KeyCode key))
                {
                    // A key is pressed only when it first arrives. Typing it again while held just
                    // resets its count, so the engine sees one continuous press.
                    if (!held.ContainsKey(key))
                    {
                        EngineHost.PressKey(key);
                    }
                    held[key] = HeldFrames;
                }

                EngineHost.Frame();

                // The keys are copied to an array first, because changing or removing dictionary
                // entries during enumeration would throw. A count set to 12 drops to 0 after the
                // twelfth frame, so the key stays down for 12 frames.
                foreach (KeyCode key in held.Keys.ToArray())
                {
                    if (--held[key] <= 0)
                    {
                        held.Remove(key);
                        EngineHost.ReleaseKey(key);
                    }
                }

                string open = string.Join(", ", scene.Ui.ActiveUiElements);
                // A line is printed only when the set of open menus changes. Because menus starts
                // empty, nothing is printed while no menu is open.
                if (open != menus)
                {
                    menus = open;
                    Console.WriteLine("Menus open: [" + menus + "]");
                }

                // The wait is one fixed step in whole milliseconds, truncated. For example, 0.02 s
                // gives 20 ms.
                Thread.Sleep((int)(EngineHost.FixedStep * 1000));
            }
            return 0;
        }

        /// <summary>
        /// --online HOST TCP_PORT UDP_PORT NAME PRIVATE_ID PUBLIC_ID [ZONE SECTION]
        /// </summary>
        static OnlineOptions ParseOnline(string[] args)
        {
            // Without the flag the game runs offline. Values after the flag are read by position:
            // fewer than six throws, and a port that is not an integer throws from int.Parse.
            int at = Array.IndexOf(args, "--online");
            if (at < 0)
            {
                return null;
            }
            string[] values = args.Skip(at + 1).ToArray();
            OnlineOptions online = new OnlineOptions
            {
                Host = values[0],
                TcpPort = int.Parse(values[1]),
                UdpPort = int.Parse(values[2]),
                Name = values[3],
                PrivateId = values[4],
                PublicId = values[5],
            };
            // Zone and section are read only when both are present. With exactly seven values,
            // both keep their default of 1. float.Parse follows the current culture's decimal
            // separator.
            if (values.Length >= 8)
            {
                online.Zone = float.Parse(values[6]);
                online.Section = float.Parse(values[7]);
            }
            return online;
        }

        static void ReadKeys(ConcurrentQueue<KeyCode> typed)
        {
            while (true)
            {
                KeyCode key;
                // Redirected input is read one character at a time until end of input, and then
                // the thread stops. A terminal is read key by key without echo, and Escape is
                // matched by its key.
                if (Console.IsInputRedirected)
                {
                    int c = Console.In.Read();
                    if (c < 0)
                    {
                        return;
                    }
                    key = FromChar((char)c);
                }
                else
                {
                    ConsoleKeyInfo info = Console.ReadKey(true);
                    key = info.Key == ConsoleKey.Escape ? KeyCode.Escape : FromChar(info.KeyChar);
                }
                // Characters that FromChar does not map become None and are dropped.
                if (key != KeyCode.None)
                {
                    typed.Enqueue(key);
                }
            }
        }

        static KeyCode FromChar(char c)
        {
            c = char.ToLowerInvariant(c);
            // Unity's letter and digit key codes are consecutive, so an offset picks the key. For
            // example, 'C' lowers to 'c', and KeyCode.A + 2 gives KeyCode.C.
            if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
            if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
            switch (c)
            {
                case ' ': return KeyCode.Space;
                case '\x1b': return KeyCode.Escape;
                // A CRLF line end gives Return twice. The second arrives while Return is still
                // held, so it only resets the count.
                case '\r': case '\n': return KeyCode.Return;
                case '\t': return KeyCode.Tab;
                default: return KeyCode.None;
            }
        }
    }
}
