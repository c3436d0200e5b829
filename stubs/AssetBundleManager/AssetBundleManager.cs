// Stand-in for AssetBundleManager (Unity's asset bundle demo scripts): bundles are files in one folder;
// loading a level from a scene bundle loads that scene with SceneManager.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleLoadOperation : IEnumerator
{
    Action load;

    internal AssetBundleLoadOperation(Action load) { this.load = load; }

    public object Current { get { return null; } }
    public bool MoveNext() { if (load != null) { load(); load = null; } return false; }
    public void Reset() { }
}

public static class AssetBundleManager
{
    static string folder;

    public static void SetSourceAssetBundleURL(string url)
    {
        folder = (url.StartsWith("file://") ? url.Substring(7) : url).TrimEnd('/') + "/";
    }

    // the manifest bundle, named after the platform folder, must be there
    public static AssetBundleLoadOperation Initialize()
    {
        return File.Exists(folder + Path.GetFileName(folder.TrimEnd('/'))) ? new AssetBundleLoadOperation(null) : null;
    }

    public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
    {
        if (!File.Exists(folder + assetBundleName)) return null;
        return new AssetBundleLoadOperation(() => SceneManager.LoadScene(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single));
    }
}
