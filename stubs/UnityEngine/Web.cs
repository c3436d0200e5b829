// Stand-in for the Unity engine (UnityEngine, UnityEngine.Networking): WWW, UnityWebRequest, asset bundles.
// file:// URLs read the file; http(s)://HOST/PATH reads $CONTENT_ROOT/HOST/PATH, the content server stand-in.
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    static class webFiles
    {
        internal static byte[] fetch(string url, out string error, out bool network)
        {
            string file = null, root = Environment.GetEnvironmentVariable("CONTENT_ROOT");
            error = null;
            network = false;
            if (url.StartsWith("file://")) file = url.Substring(7);
            else if (root != null) file = Path.Combine(root, url.Substring(url.IndexOf("://") + 3));
            if (file == null) { network = true; error = "Cannot resolve destination host"; }
            else if (!File.Exists(file)) error = "404 Not Found";
            return error == null ? File.ReadAllBytes(file) : new byte[0];
        }

        internal static Texture2D texture(byte[] data)
        {
            Texture2D t = new Texture2D(2, 2);
            t.LoadImage(data);
            return t;
        }
    }

    public class WWW : IDisposable
    {
        public string error;
        public byte[] bytes;

        /// <summary>
        /// The file is read inside the constructor in this stub, unlike Unity, where WWW downloads
        /// in the background.
        /// </summary>
        public WWW(string url) { bytes = webFiles.fetch(url, out error, out bool network); }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return webFiles.texture(bytes); } }
        /// <summary>
        /// Each call gives a new empty bundle whatever the bytes hold, and LoadAsset invents an
        /// asset for any name, unlike Unity, which gives null for a name the bundle lacks.
        /// </summary>
        public AssetBundle assetBundle { get { return new AssetBundle(); } }
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }
    }

    public class AssetBundleManifest : Object { }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www) { return webFiles.texture(www.downloadHandler.data); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public DownloadHandler downloadHandler;
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return error != null && !isNetworkError; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The read finishes inside this call, unlike Unity, where the request completes later.
            downloadHandler.data = webFiles.fetch(url, out string e, out bool network);
            error = e;
            isNetworkError = network;
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() }; }
    }
}
