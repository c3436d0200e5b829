/*
 * Represents one template: it reads its settings from a JSON row, caches its thumbnail and view
 * images on disk, and loads its scene from an asset bundle. FixedUpdate works as a polling state
 * machine. templateTrigger starts view loading. triggerViews waits until views holds numViews
 * entries, and triggerDownload waits until filesDownloaded equals numFiles. When both are ready,
 * templateOnDisk is set. LoadLevel waits for that flag, then sets levelLoading. The template
 * counts as loaded when filesLoaded reaches half of numFiles, or when main.startApp is set.
 * templateLoading drives this sequence by setting the flags and starting getTemplate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.IO;
using System.Globalization;

public class templateElement : MonoBehaviour {

	public string path;

	public Texture2D img;
	public int productID;
	public string url;
	public string name;
	public bool licenced;
	public string displayname;
	public string cat;
	public int rebuild;

	public Vector3 startPoint;
	public int camMode;
	public float HDRI;
	public int numViews;

	/// <summary>
	/// Runtime slide placeholders built from the serialized triples, keyed by sequential index.
	/// </summary>
	public Dictionary<int, placeHolder> slideobjects;
	/// <summary>
	/// The [view, id, ratio] float triples that userClass.saveTemplate stores as they are.
	/// </summary>
	public Dictionary <int,float []> slideobjectsSerialized;

	/// <summary>
	/// findViews fills this with 1-based keys, while the offline path in viewsLoading writes
	/// 0-based keys into the current template's views.
	/// </summary>
	public Dictionary <int, viewClass> views;

	public Dictionary <string, List <Material> > listMaterials;

	public mainClass main;

	public Text textDisplay;
	public RawImage imgDisplay;

	public bool templateTrigger;
	bool triggerViews;
	public bool triggerDownload;

	public GameObject viewPrefab;
	public GameObject parentViews;

	public int numFiles;
	public int filesDownloaded;
	public int filesLoaded;

	bool viewsReady;
	public bool downloadReady;


	public bool templateOnDisk;
	public bool levelLoading;
	public bool templateLoaded;
	public bool readyForScenario;

	public AssetBundle mytemplate;

	void Start () {

	
	}

	/// <summary>
	/// Must run before FixedUpdate and the coroutines, because nearly every step here goes through
	/// main.
	/// </summary>
	void Awake() {
		main= GameObject.Find("mainClass").GetComponent<mainClass>();
	}
		
	void Update () {

	
	}

	void FixedUpdate () {

		// One-shot step: it clears the previous view tiles, starts a fresh views dictionary and
		// launches viewsLoading, then resets the trigger so this runs only once.
		if(templateTrigger) {

			Debug.Log ("templateProcessStart");


			parentViews = GameObject.Find("ViewsContent");
			StartCoroutine(removeChilds(parentViews));
			views = new Dictionary <int,viewClass>();
			StartCoroutine(viewsLoading());

			templateTrigger = false;

		}

		if(triggerViews) { 

			// The count must be positive, so with numViews at zero this check never passes.
			if(views.Count > 0) {

				if(views.Count == numViews) {

					Debug.Log ("ViewOk");
					viewsReady = true;
					triggerViews = false;

				}

			}

		}

		if(triggerDownload) { 

			// A zero file count never marks the download ready, so the offline path in getTemplate
			// sets downloadReady directly.
			if(numFiles>0) {

				if(numFiles==filesDownloaded) {

					Debug.Log ("filesOk");
					downloadReady = true;
					triggerDownload = false;

				}

			}

		}


		if(downloadReady) {
			if(viewsReady) {
				Debug.Log ("templateReady");

				templateOnDisk=true;
				viewsReady = false;
				downloadReady=false;


			}

			// While the download is ready the wheel turns at 40 degrees per second of game time.
			GameObject go = GameObject.Find("wheel");
			go.transform.localEulerAngles = new Vector3 (0, 0, Time.time * 40f);

		}



		if(templateOnDisk) {

			// The first of two ways out: an app start marks the template loaded without waiting
			// for a level load.
			if(main.startApp) {

				templateLoaded = true;
				main.startApp = false;
				templateOnDisk = false;
				StartCoroutine (main.UI.colorTemplate());

			}

			if(levelLoading) {

				if(numFiles>0) {
					// Integer division, so for example numFiles 5 needs filesLoaded 2.
					if(filesLoaded==(numFiles/2)) {
						main.UI.currentTemplate = this;
						Debug.Log ("levelLoaded");
						StartCoroutine (main.UI.currentScenario.rebuildViews());
						StartCoroutine( main.UI.colorTemplate());

						templateLoaded = true;
						levelLoading = false;
						templateOnDisk = false;
					}
				}

			}
		}

	}

		
	/// <summary>
	/// GetComponentsInChildren also returns the root, which is skipped. A child whose parent was
	/// already destroyed immediately compares equal to null under Unity's overloaded ==, hence the
	/// null check.
	/// </summary>
	IEnumerator removeChilds(GameObject o) {
		Transform[] childs = o.GetComponentsInChildren<Transform>();
		foreach(Transform child in childs) {
			if(child != o.transform) {
				if(child != null) {
					DestroyImmediate(child.gameObject);
				}
			}
		}
		yield return null;
	}


	/// <summary>
	/// Fields are read by position: 0 id, 1 display name, 3 name, 4 view count, 5 category, 6
	/// rebuild, 7 start point, 8 camera mode, 9 HDRI. int.Parse throws on non-numeric values.
	/// </summary>
	public void createTemplate(SimpleJSON.JSONNode n) {

		main = GameObject.Find("mainClass").GetComponent<mainClass>();
		productID = int.Parse(n[0]);
		name = n[3];
		path = main.relativePathDownload + "Save/Thumbnails/" + n[3] + ".jpg";
		displayname = n[1];
		cat = n[5];
		numViews = int.Parse(n[4]);

		rebuild = int.Parse(n[6]);


		startPoint = buildStartPoint(n[7]);
		camMode = buildcamMode (n [8]);
		HDRI = buildHDRI(n [9]);

		gameObject.transform.localScale = Vector3.one;

		gameObject.name = "templateThumb_" + name;

		StartCoroutine (findThumbnail());

		// The record is updated only in memory here; it reaches user.dat only when
		// userClass.saveUser runs.
		main.user.saveTemplate (this);

	}

	public IEnumerator findThumbnail() {

		string directory = main.relativePathDownload + "Save/Thumbnails/";

		Directory.CreateDirectory(directory);

		// A cached thumbnail is reused; otherwise the image is downloaded, resized to 300x168 and
		// shown.
		if(!File.Exists(path)) {

			WWW urlT = new WWW("https://content.example/mobile/THUMBNAILSMENU/" + name + ".jpg");

			yield return urlT;

		
			Texture2D output = main.Resize(urlT.texture, 300,168);
			imgDisplay.texture = output;
		
			// Encode texture into JPG
			var bytes = output.EncodeToJPG();
			// The file is written only when the request had no error, so a failed download is not
			// cached.
			if (urlT.error == null) File.WriteAllBytes(directory + name + ".jpg", bytes);
			urlT.Dispose ();
		}
		else {
			img = main.UI.LoadPNG(main.relativePathDownload + "Save/Thumbnails/" + name + ".jpg");
			imgDisplay.texture = img;
		}

	}


	/// <summary>
	/// For each view it builds a tile on the current template and uses the cached PNG if one
	/// exists, otherwise it downloads the image, resizes it to 300x168 and saves it.
	/// </summary>
	public IEnumerator findViews() {

		string directory = main.relativePathDownload + "Save/Thumbnails/" + name + "/";

		Directory.CreateDirectory(directory);
	
		for(int i=0; i<numViews;i++) {

			viewClass view = main.UI.currentTemplate.buildViewGameObject();

			string file = main.relativePathDownload + "Save/Thumbnails/" + name + "/" + name + "-" + (i+1) + ".png";

			if(!File.Exists(file)) {

				using (UnityWebRequest www = UnityWebRequestTexture.GetTexture("https://media.example/templates/" + name + "/" + name + "-" + (i+1) + ".png")) {
					
					yield return www.SendWebRequest();

					if (www.isNetworkError || www.isHttpError) {
						Debug.Log(www.error);
						// The tile is stored even when the request fails, so views.Count can still
						// reach numViews and FixedUpdate's readiness check can pass.
						views[i+1] = view;
					}
					else {
						Texture2D contentTexture = DownloadHandlerTexture.GetContent(www);

						Texture2D output = main.Resize(contentTexture, 300,168);

						view.imgDisplay = output;

						view.pushView();

						views[i+1] = view;

						var bytes = output.EncodeToPNG();

						File.WriteAllBytes(file, bytes);

					}
				}

			}

			else {


				WWW urlT = new WWW(main.relativePath + "Save/Thumbnails/" + name + "/" + name + "-" + (i+1) + ".png");
				yield return urlT;
				view.imgDisplay = urlT.texture;

				view.pushView();

				views[i+1] = view;

				urlT.Dispose ();
			}

		}

		// Tells the scroll view how many screens to page through.
		GameObject.Find ("ViewScrollview").GetComponent<scrollViews>().Screens = main.UI.currentTemplate.numViews;

		triggerViews = true;

	} 

	IEnumerator viewsLoading() {

		// Polls every 0.1 s until templateLoading has set the current template.
		while(main.UI.currentTemplate == null) {
			yield return new WaitForSeconds(0.1f);
		}

		if(main.network.network) {

			yield return StartCoroutine(findViews());

			triggerViews = true;

		}
		else {
			// Offline, tiles come from Resources images named "<name>-1", "<name>-2" and so on,
			// and their count comes from main.template.viewsDefault rather than numViews.
			for(int i=0; i<main.template.viewsDefault.Length;i++) {

				viewClass view = main.UI.currentTemplate.buildViewGameObject();
				view.imgDisplay = Resources.Load<Texture>("default/" + name + "-" + (i + 1));
				view.transform.localScale = Vector3.one;

				main.UI.currentTemplate.views[i] = view;


			}

			GameObject.Find ("ViewScrollview").GetComponent<scrollViews>().Screens = main.template.viewsDefault.Length;

			triggerViews = true;

		}

	}

	/// <summary>
	/// Builds tiles only when views is empty. It starts one buildView coroutine per view and yields
	/// a frame between them, but calls load(true) without waiting for those coroutines to finish.
	/// </summary>
	IEnumerator getViewsFromDisk(System.Action <bool> load) {

		int count = main.UI.currentTemplate.numViews;

		if(views.Count==0) {

			for(int i=0;i < count;i++) {
				string filename = (main.UI.currentTemplate.name + "-" + (i + 1) + ".png");
				viewClass viewClass = buildViewGameObject();
				StartCoroutine (viewClass.buildView (filename, i+1));
				yield return null;
			}

		}
		load (true);

	}

	/// <summary>
	/// Only checks that the template's thumbnail folder exists, not its files.
	/// </summary>
	public bool viewsExists() {

		bool ok = true;

		string templatefile = main.relativePathDownload + "Save/Thumbnails/" + main.UI.currentTemplate.name + "/";

		if(!Directory.Exists(templatefile)) ok = false;
		return ok;

	}



	public viewClass buildViewGameObject() {


		GameObject v = Instantiate (viewPrefab);
		// Passing false keeps the prefab's local transform under parentViews; parentViews is set
		// by FixedUpdate's template step.
		v.transform.SetParent(parentViews.transform, false);
		
		return v.GetComponent<viewClass>();

	}

	/// <summary>
	/// With null input the point is (-50, 1, 0); otherwise "x,y,z" is parsed in invariant culture,
	/// so "1.5,0,-2" gives (1.5, 0, -2). Fewer than three parts throws.
	/// </summary>
	public Vector3 buildStartPoint(string param) {

		Vector3 p = new Vector3(-50,1,0);

		if(param != null) {
			string[] s = param.Split (',');


			p = new Vector3(float.Parse(s[0], CultureInfo.InvariantCulture),float.Parse(s[1], CultureInfo.InvariantCulture),float.Parse(s[2], CultureInfo.InvariantCulture));

		}
		return(p);

	}

	/// <summary>
	/// A null value gives mode 1.
	/// </summary>
	public int buildcamMode(string param) {

		int c = 1;

		if(param != null) {
			c = int.Parse(param);

		}
		else {
			c = 1;
		}
		return(c);

	}

	/// <summary>
	/// A null value gives 1; otherwise the value is parsed in invariant culture, so "0.5" gives 0.5
	/// in any locale.
	/// </summary>
	public float buildHDRI(string param) {

		float h = 1;

		if(param != null) {
			h = float.Parse (param, CultureInfo.InvariantCulture);

		}
		else h = 1.0f;
		return(h);

	}

	/// <summary>
	/// Parses "[view,id,ratio]" groups separated by ';'. For "0,0,1;1,0,1" it gives entry 0 with
	/// view 0, "slideobject0" and ratio 1, and entry 1 with view 1, "slideobject0" and ratio 1.
	/// Null or "0" returns null and leaves slideobjectsSerialized unchanged.
	/// </summary>
	public Dictionary <int,placeHolder> buildSlideobjects(string param) {
		
		if(param != null) {

			if(param != "0") {

				int count = 0;

				Dictionary <int,placeHolder> slidesarray = new Dictionary <int,placeHolder>();
				slideobjectsSerialized = new Dictionary <int,float []>();

				string[] slideobj = param.Split (';');
				foreach(string s2 in slideobj) {
					string[] s = s2.Replace("[",string.Empty).Replace("]",string.Empty).Split (',');


					slidesarray[count] = new placeHolder();
					slidesarray[count].view = int.Parse(s[0]);
					slidesarray[count].name = "slideobject" + s[1];
					slidesarray[count].ratio = float.Parse(s[2], CultureInfo.InvariantCulture);

					// A float copy of the same three values, which templatesUser later converts
					// back into placeholders.
					slideobjectsSerialized[count] = new float[3]{float.Parse(s[0], CultureInfo.InvariantCulture),float.Parse(s[1], CultureInfo.InvariantCulture),float.Parse(s[2], CultureInfo.InvariantCulture)};
					count++;
				}

				return(slidesarray);

			}
			else {
				return null;
			}
		}
		else {
			return null;
		}

		//0,0,1;1,0,1
	}


	public IEnumerator createThumbnail () {

		// Waits while path is empty; a null path leaves the loop at once.
		while(path==string.Empty) {
			yield return new WaitForSeconds(0.1f);
		}
			

		img = new Texture2D(1,1);

		yield return StartCoroutine (copyImage (path, (Texture2D value) => img = value) );

		imgDisplay.texture = img;


		textDisplay.text = displayname;


	}

	/// <summary>
	/// Polls every 0.1 s until the file exists, then decodes it and passes the texture to the
	/// result callback.
	/// </summary>
	IEnumerator copyImage(string pathinput, System.Action <Texture2D> result) {

		while(!File.Exists(pathinput)) {
			yield return new WaitForSeconds(0.1f);
		}
		byte[] bytes = File.ReadAllBytes(pathinput);
		Texture2D load_texture = new Texture2D(350,196);
		// LoadImage resizes the texture to the image's own size, so the 350x196 starting size is
		// replaced.
		load_texture.LoadImage(bytes);
		result(load_texture);
	}


	public void templateLoading () {

		main.UI.revealTools(false);


		// Switching to another template unloads the current template's scene by name, which needs
		// a current template to exist. It then resets the state flags and starts getTemplate.
		// Reselecting the same template just marks it ready.
		if(main.UI.currentTemplate != this) {
			SceneManager.UnloadSceneAsync(main.UI.currentTemplate.name);
			main.UI.currentTemplate = this;
			filesLoaded = 0;
			// Both triggers are picked up on the next FixedUpdate.
			templateTrigger = true;
			triggerDownload = true;
			templateOnDisk=false;
			templateLoaded = false;
			readyForScenario = false;
			StartCoroutine (getTemplate());
		}
		else {
			templateLoaded = true;
			templateOnDisk = true;
			readyForScenario = true;
		}
		main.scenario.openScenarioProcess();

		main.UI.elementBuilderButtonDown();

	}

	/// <summary>
	/// Online, it downloads the bundle, initialises the loader and loads the scene. Offline, it
	/// marks the download as done, loads the cached bundle for the platform if its folder exists,
	/// or else falls back to an additively loaded default scene.
	/// </summary>
	public IEnumerator getTemplate() {
		if(main.network.network) {
			yield return StartCoroutine(main.network.getTemplate(name,"2018"));
			yield return StartCoroutine(main.network.InitializeLoader(name, "2018"));
			yield return StartCoroutine (LoadLevel("scene.unity3d",name, true));


		}
		else {
			downloadReady=true;
			triggerDownload = false;


			if(Directory.Exists(main.relativePathDownload + "Save/" + name + "/2018/" + main.network.getPlatform())) {
				yield return StartCoroutine(main.network.InitializeLoader(name, "2018"));
				yield return StartCoroutine (LoadLevel("scene.unity3d",name, true));
			}
			else {
				SceneManager.LoadScene("ARROW01", LoadSceneMode.Additive);
				yield return new WaitForSeconds(0.5f);
				templateLoaded = true;
				StartCoroutine(main.UI.colorTemplate());
			}
		}

	}




	public IEnumerator LoadLevel(string assetBundleName, string levelName, bool isAdditive)
	{

		// templateOnDisk is set by FixedUpdate only after the files and views are both ready, so
		// scene loading waits for that point.
		while(!templateOnDisk) {
			Debug.Log("levelstart");
			yield return new WaitForSeconds(0.1f);
		}

		Debug.Log("Start to load scene " + levelName + " at frame " + Time.frameCount);

		// Load level from assetBundle.
		AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(assetBundleName, levelName, isAdditive);
		if (request == null) {
			// A null request ends the coroutine without setting levelLoading, so FixedUpdate's
			// level step never fires.
			yield break;
		}
		yield return StartCoroutine(request);

		Debug.Log("Finish loading scene " + levelName + " at frame " + Time.frameCount);

		// Tells FixedUpdate to start waiting for filesLoaded to reach half of numFiles.
		levelLoading = true;

	}

	public IEnumerator findManifest() {

		// Downloads the manifest bundle and loads its AssetBundleManifest asset named "iOS".
		WWW www= new WWW("https://content.example/mobile/" + name + "/2018/iOS");
		yield return www;
		AssetBundleManifest manifest = www.assetBundle.LoadAsset<AssetBundleManifest>("iOS");

		yield return null;

	}
}

/// <summary>
/// One slide object: its view index, its name built as "slideobject" plus an id, and its ratio.
/// </summary>
public class placeHolder {

	public int view;
	public string name;
	public float ratio;


}
