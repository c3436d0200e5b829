// Stand-in for the Unity engine (UnityEngine): Application, Resources, Screen, Input, Time, Debug.
// Paths come from the environment: PERSISTENT_DATA_PATH, UNITY_DATA_PATH, and CONTENT_ROOT (the content server stand-in).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent"); }
        }

        // the app's own folder: src of the checkout, where Resources lives
        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); path == null && d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) path = Path.Combine(d.FullName, "src");
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("CONTENT_ROOT") == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>
        /// This is always LinuxPlayer, whatever the host runs on, where Unity reports the platform
        /// the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // a path with or without its extension; images come back as Texture2D
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (!File.Exists(file) && Directory.Exists(Path.GetDirectoryName(file)))
                foreach (string f in Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(file) + ".*"))
                    file = f;
            // Only images load, as Texture2D: a request for a type that Texture2D can't be
            // assigned to, such as TextAsset, gives null here, where Unity would load that asset.
            if (!File.Exists(file) || !type.IsAssignableFrom(typeof(Texture2D))) return null;
            Texture2D texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
            return texture.LoadImage(File.ReadAllBytes(file)) ? texture : null;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
