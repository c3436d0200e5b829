/*
 * A slideClass is a slide whose ID, View, Timing and Thumbnail setters copy each value into its
 * slideData. This keeps the data that is saved in step with the object. Setting View also finds
 * the "View" object of that number as Loc. createThumbnail renders the main camera into a
 * quarter-size texture and stores it in the scenario's texture table under a name made from the
 * ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class slideClass : MonoBehaviour {

	private int id;
	private int view;
	private int timing;
	private string thumbnail;

	public int camdist;
	public int delay;

	public slideData data;

	//the view the slide's elements stand in
	public Transform Loc;
	public List<elementClass> ListE;
	public string thumbnailPath;

	public mainClass main;

	void Awake() {
		main = GameObject.Find("mainClass").GetComponent<mainClass>();
		// data is created here, so the property setters can be used on a new slide.
		data = new slideData();
		data.listE = new List<elementData>();
		ListE = new List<elementClass>();
	}

	public int ID {
		get { return id; }
		set { id = value; data.ID = value; }
	}

	public int View {
		get { return view; }
		set {
			view = value;
			data.view = value;
			// View 3 finds "View3", which the host scene places at z 200. A missing view object
			// makes .transform throw.
			Loc = GameObject.Find("View" + value.ToString()).transform;
		}
	}

	public int Timing {
		get { return timing; }
		set { timing = value; data.time = value; }
	}

	public string Thumbnail {
		get { return thumbnail; }
		set { thumbnail = value; data.thumbnail = value; }
	}

	//renders the main camera into the slide's thumbnail
	public IEnumerator createThumbnail() {
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		// Quarter of the screen: a 1920x1080 screen gives a 480x270 thumbnail.
		RenderTexture rt = new RenderTexture(Screen.width / 4, Screen.height / 4, 24);
		cam.targetTexture = rt;
		cam.Render();
		// ReadPixels copies from the active render texture, so rt is made active before reading
		// and both are reset afterwards.
		RenderTexture.active = rt;
		Texture2D image = new Texture2D(rt.width, rt.height);
		image.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		image.Apply();
		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);

		solvoliaTex t = new solvoliaTex();
		t.img = image;
		// The name depends only on the ID, so a new thumbnail replaces the same entry in textures;
		// changed marks it for saving.
		t.name = main.Md5Sum("Slide" + ID.ToString());
		t.Dimension = new Vector2(image.width, image.height);
		t.changed = true;
		main.UI.currentScenario.textures[t.name] = t;

		thumbnailPath = t.name;
		Thumbnail = t.name;
		GetComponentInChildren<RawImage>().texture = image;
		yield return null;
	}
}
