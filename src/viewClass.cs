/*
 * A single view tile. buildView loads the image from the current template's cached thumbnail
 * folder and registers the tile in the template's views, while pushView copies imgDisplay into the
 * child RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class viewClass : MonoBehaviour {

	public mainClass main;

	public GameObject parent;

	public int number;

	public Texture imgDisplay;

	void Start () {
	
	}
		

	void Update () {
	
	}

	public IEnumerator buildView(string filename, int n) {

		main = GameObject.Find ("mainClass").GetComponent<mainClass>();

		number = n;

		yield return StartCoroutine (loadAView (filename, (bool done) => {

			if(done) {

				transform.localScale = Vector3.one;

				// Uses the same 1-based number as findViews, so both paths fill the same keys.
				main.UI.currentTemplate.views[n] = this; 

			}

		}));

	}

	IEnumerator loadAView(string file, System.Action <bool> done) {

		string path = main.relativePath + "Save/Thumbnails/" + main.UI.currentTemplate.name + "/";

		WWW www = new WWW(path + file);
		yield return www;

		imgDisplay = www.texture;
		GetComponentInChildren<RawImage>().texture = imgDisplay;

		www.Dispose();

		// Called once the image has been assigned, whether or not the request succeeded.
		done (true);
		yield return null;

	}

	public void pushView() {

		GetComponentInChildren<RawImage>().texture = imgDisplay;

	}

}
