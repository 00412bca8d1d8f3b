using System;
using System.IO;
using UnityEngine;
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

        protected SceneTest()
        {
            PlayerPrefs.Folder = PrefsFolder;
        }

        public virtual void Dispose()
        {
            EngineHost.UnloadScene();
            if (Directory.Exists(PrefsFolder))
            {
                Directory.Delete(PrefsFolder, true);
            }
        }
    }
}
