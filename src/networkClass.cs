/*
 * Reports whether the device can reach the internet, downloads one template version's bundle files
 * and points the bundle loader at them. getAllTemplates reads the template list and builds or
 * refreshes a templateElement for each entry in main.template.templateList. getTemplate saves the
 * bundle files under the download folder, counting progress on main.UI.currentTemplate, and
 * InitializeLoader then counts the bundles it finds there. getTemplate must have written the files
 * before InitializeLoader counts them.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class networkClass : MonoBehaviour {

	public mainClass main;

	public bool network {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	void Awake() {
		main = GetComponent<mainClass>();
	}

	//reads the template list and builds a thumbnail for each template
	public IEnumerator getAllTemplates(Action<bool> load) {
		WWW www = new WWW("https://content.example/mobile/templates.json");
		yield return www;

		if (www.error != null) {
			Debug.Log(www.error);
			www.Dispose();
			// On an error the callback gets false, and the template list is left as it was.
			load(false);
			yield break;
		}

		SimpleJSON.JSONNode list = SimpleJSON.JSONNode.Parse(www.text);
		for (int i = 0; i < list.Count; i++) {
			// Entries are keyed by field 3 of each list item; an existing key reuses its
			// templateElement, so reading the list again refreshes entries rather than adding
			// duplicates.
			string name = list[i][3];
			templateElement t = main.template.templateList.ContainsKey(name) ? main.template.templateList[name] : main.template.buildTemplateGameObject();
			t.createTemplate(list[i]);
			main.template.templateList[name] = t;
		}
		www.Dispose();
		load(true);
	}

	//downloads the template's bundle files
	public IEnumerator getTemplate(string name, string version) {
		string platform = getPlatform();
		string folder = main.relativePathDownload + "Save/" + name + "/" + version + "/" + platform + "/";
		// Two files named after the platform, plus the scene bundle, each with its manifest:
		// numFiles is 4.
		string[] files = { platform, platform + ".manifest", "scene.unity3d", "scene.unity3d.manifest" };

		Directory.CreateDirectory(folder);
		main.UI.currentTemplate.numFiles = files.Length;
		main.UI.currentTemplate.filesDownloaded = 0;

		foreach (string file in files) {
			WWW www = new WWW("https://content.example/mobile/" + name + "/" + version + "/" + platform + "/" + file);
			yield return www;
			// A failed file is logged and skipped, so filesDownloaded then stays below numFiles.
			if (www.error == null) {
				File.WriteAllBytes(folder + file, www.bytes);
				main.UI.currentTemplate.filesDownloaded++;
			}
			else Debug.Log(www.error);
			www.Dispose();
		}
	}

	//points the bundle loader at the template's folder and counts its bundles
	public IEnumerator InitializeLoader(string name, string version) {
		string folder = "Save/" + name + "/" + version + "/" + getPlatform() + "/";
		AssetBundleManager.SetSourceAssetBundleURL(main.relativePath + folder);

		AssetBundleLoadOperation request = AssetBundleManager.Initialize();
		// Initialize gives null when the manifest bundle named after the platform folder is
		// missing; the files are still counted below.
		if (request != null) {
			yield return StartCoroutine(request);
		}

		foreach (string file in Directory.GetFiles(main.relativePathDownload + folder)) {
			// Only files without the .manifest ending count, so a complete download adds 2;
			// filesLoaded is added to here, never reset.
			if (!file.EndsWith(".manifest")) main.UI.currentTemplate.filesLoaded++;
		}
	}

	public string getPlatform() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) return "iOS";
		return "Android";
	}
}
