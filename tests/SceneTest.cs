using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using IxvaVo;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test gets its own PlayerPrefs folder and unloads its scene when done, so the
    /// singletons of one test do not reach the next.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly string PrefsFolder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Every message the game logged during the test.
        /// </summary>
        protected readonly List<string> Log = new List<string>();

        static SceneTest()
        {
            // The game's network loops wait on Task.Delay, whose timers fire on the thread pool;
            // the test host keeps pool threads busy at times, so more threads keep those waits short.
            ThreadPool.SetMinThreads(8, 8);
        }

        protected SceneTest()
        {
            PlayerPrefs.Folder = PrefsFolder;
            Application.logMessageReceived += Record;
        }

        void Record(string message, string stackTrace, LogType type)
        {
            Log.Add(message);
        }

        /// <summary>
        /// Clicks a menu button as the event system does.
        /// </summary>
        protected static void Click(Menu_Ui_Button button)
        {
            button.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        /// <summary>
        /// One of the user's network manager's private frame queues, read by its field name.
        /// </summary>
        protected static Queue<DratelinNet_Frame> FrameQueue(GlobalUser user, string field)
        {
            FieldInfo queue = typeof(DratelinNet_GameClient_IO_Manager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            return (Queue<DratelinNet_Frame>)queue.GetValue(user._Network_Manager);
        }

        protected static void Tap(KeyCode key)
        {
            EngineHost.PressKey(key);
            EngineHost.Frame();
            EngineHost.ReleaseKey(key);
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= Record;
            EngineHost.UnloadScene();
            if (Directory.Exists(PrefsFolder))
            {
                Directory.Delete(PrefsFolder, true);
            }
        }
    }
}
