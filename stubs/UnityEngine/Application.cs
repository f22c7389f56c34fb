// Stand-in for UnityEngine's Application (engine not available here): data folders, scene loading through Engine, quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistent;

        // GAME_DATA_DIR when set, else $HOME/.local/share/wuxia; created on first use.
        public static string persistentDataPath
        {
            get
            {
                if (_persistent == null)
                {
                    var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(dir))
                        dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "wuxia");
                    Directory.CreateDirectory(dir);
                    _persistent = dir.Replace('\\', '/').TrimEnd('/');
                }
                return _persistent;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string temporaryCachePath { get { return persistentDataPath + "/cache"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        /// <summary>
        /// Fixed to Android here whatever the host is, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string loadedLevelName { get; internal set; } = "";

        // The load happens at the end of the frame (see Engine.OnLoadScene).
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevelAsync(name); }

        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Only writes the URL to standard error in this stub, whereas Unity opens it in the
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }

        internal static void ResetPaths() { _persistent = null; }
    }
}
