/*
 * Wraps a VText 3D word. Each property setter updates the text component or transform and copies
 * the value into a serializable wordData, creating it if needed. getBounds waits for the generated
 * child meshes and fits the BoxCollider around them, and changeFont uses it after each font
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Virtence.VText;
using NatCorderU.Core;
using NatShareU;



public class wordMesh : MonoBehaviour {

	private string font;
	private string text;
	private Color color;
	public int order;
	public Bounds bounds;
	private float scale;
	private Vector3 position;

	private mainClass main;

	public List <GameObject> list;

	public wordData data; 

	public int animation;

	public LeanTweenType ease;

	public float time;



	public string Font {
		get {
			return font;
		}
		set {
			font = value;
			if(data==null) data = new wordData();
			data.font = value;
		}
	}

	public Color colorValue {
		get {
			return color;
		}
		set {
			GetComponent<VTextInterface>().materials[0].color = value;
			color = value;
			if(data==null) data = new wordData();
			// Only red, green and blue are stored; alpha is not kept.
			data.color = new float[]{ value[0], value[1], value[2] };
		}
	}

	public Vector3 Position {
		get {
			return position;
		}
		set {
			position = value;
			if(data==null) data = new wordData();
			data.position = new float [] {value[0], value[1], value[2]};

			transform.localPosition = value;
			// Setting the position also resets the local rotation to zero.
			transform.localEulerAngles = new Vector3(0,0,0);
		}
	}

	public float Scale {
		get {
			return scale;
		}
		set {
			scale = value;
			if(data==null) data = new wordData();
			data.scale = value;
			transform.localScale = new Vector3(value,value,value);
		}
	}

	public int Order {
		get {
			return order;
		}
		set {
			order = value;
			data.order = value;
		}
	}

	public string Text {
		get {
			return text;
		}
		set {
			text = value;
			if(data==null) data = new wordData();
			data.text = value;
		}
	}

	public int Animation {
		get {
			return animation;
		}
		set {
			animation = value;
			if(data==null) data = new wordData();
			data.animation = value;
		}
	}

	public IEnumerator getBounds() {

		// GetComponentsInChildren includes this object, so fewer than two results means no mesh
		// child has been generated yet.
		while(GetComponentsInChildren<Transform>().Length<2) {
			yield return new WaitForSeconds(0.01f);
		}

		Transform[] childs = GetComponentsInChildren<Transform>();
		bounds = new Bounds(Vector3.zero, Vector3.zero);
		foreach(Transform t in childs) {
			if(t != transform) {
				// The first child's renderer bounds seed the box, so the origin is not included in
				// it. Each child must have a Renderer.
				if (bounds.extents == Vector3.zero) {
					bounds = t.GetComponent<Renderer>().bounds;
				}
				bounds.Encapsulate(t.GetComponent<Renderer>().bounds);
			}
		}
		BoxCollider B = GetComponent<BoxCollider>();
		B.center = bounds.center;
		B.size = bounds.size;
	}

	/// <summary>
	/// Sets the font on the VText parameters, waits until the bounds are refitted, then records the
	/// font and calls built(true).
	/// </summary>
	public IEnumerator changeFont(string f, System.Action<bool> built) {
		
		GetComponent<VTextInterface>().parameter.Fontname = f;

		yield return StartCoroutine(getBounds());

		Font = f;

		built(true);

	}

	public void Start () {



		
		
	}

	public void Update () {
		
		
	}

	public void Awake() {

		list = new List<GameObject>();


	}
	
}



/// <summary>
/// A serializable snapshot of a word. Color and position are stored as three-float arrays.
/// </summary>
[System.Serializable]
public class wordData {

	public float scale {
		get; set;
	}

	public float[] color {
		get; set;
	}

	public float[] position {
		get; set;
	}

	public string font {
		get; set;
	}

	public int animation {
		get; set;
	}

	public string text {
		get; set;
	}

	public int order {
		get; set;
	}

}
