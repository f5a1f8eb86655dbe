// Stand-in for the Unity engine's Application: paths, platform, URLs, quitting, level loading and log messages.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Told of each exception that Debug.LogException reports (scripts of an object that is gone are forgotten
        // on Engine.Reset).
        public static event LogCallback logMessageReceived;

        static Application()
        {
            Engine.Resetting += () => logMessageReceived = null;
        }

        internal static void Logged(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }

        // GAME_DATA_DIR, or a folder under the user's home.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(persistentDataPath, "Cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>
        /// This is always Android here, and isEditor, version and internetReachability below are
        /// fixed as well. Unity reports the real platform, build and network state.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        /// <summary>
        /// This only records the URL, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.OpenedURLs.Add(url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.LoadScene(index, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            return Engine.LoadScene(index, true);
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadScene(index, false);
        }

        public static void LoadLevelAdditive(int index)
        {
            Engine.LoadScene(index, true);
        }
    }
}
