// Stands in for UnityEngine.Application: data folder, platform flags, OpenURL (recorded) and scene loading through loaders the host registers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string g_PersistentDataPath;
        static readonly Dictionary<string, Action> g_SceneLoaders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> g_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            // platform is fixed at LinuxPlayer whatever machine runs this code, while Unity
            // reports the platform the player is actually running on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string version
        {
            // version is fixed at "1.0" here, while Unity returns the application version set in
            // the project's player settings.
            get { return "1.0"; }
        }

        // The last url given to OpenURL (nothing is opened).
        public static string LastOpenedURL { get; private set; }

        // GAME_DATA_PATH if set, else ~/.local/share/MMAGymManager; tests set their own folder.
        public static string persistentDataPath
        {
            get
            {
                if (g_PersistentDataPath == null)
                {
                    string fromEnv = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    g_PersistentDataPath = !string.IsNullOrEmpty(fromEnv) ? fromEnv
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "MMAGymManager");
                }
                Directory.CreateDirectory(g_PersistentDataPath);
                return g_PersistentDataPath;
            }
            set { g_PersistentDataPath = value; }
        }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
        }

        // The host registers how a scene is built; LoadLevelAdditiveAsync runs it at the start of the next frame.
        public static void RegisterSceneLoader(string name, Action loader)
        {
            g_SceneLoaders[name] = loader;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            g_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(levelName, op));
            return op;
        }

        public static void LoadLevelAdditive(string levelName)
        {
            RunLoader(levelName);
        }

        static void RunLoader(string levelName)
        {
            if (g_SceneLoaders.TryGetValue(levelName, out Action loader))
            {
                loader();
            }
            else
            {
                Debug.LogError("Scene '" + levelName + "' couldn't be loaded: no loader registered.");
            }
        }

        internal static void RunPendingLoads()
        {
            while (g_PendingLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = g_PendingLoads[0];
                g_PendingLoads.RemoveAt(0);
                RunLoader(load.Key);
                load.Value.m_IsDone = true;
            }
        }

        /// <summary>
        /// Quit does nothing here, while a Unity player closes the application.
        /// </summary>
        public static void Quit()
        {
        }

        internal static void ResetState()
        {
            g_SceneLoaders.Clear();
            g_PendingLoads.Clear();
            LastOpenedURL = null;
        }
    }
}
