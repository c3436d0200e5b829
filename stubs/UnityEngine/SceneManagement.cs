// Stand-in for the Unity engine (UnityEngine.SceneManagement): loading a scene raises sceneLoaded, where the host
// builds that scene's objects; they belong to the scene, and unloading it destroys them.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.loadingScene = sceneName;
            try { sceneLoaded?.Invoke(new Scene { name = sceneName }, mode); }
            finally { Engine.loadingScene = null; }
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            foreach (GameObject g in Engine.objects.ToArray())
                if (g.sceneName == sceneName && g.transform.parent == null) Object.Destroy(g);
            return new AsyncOperation();
        }
    }
}
