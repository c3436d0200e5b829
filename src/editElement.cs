/*
 * Places a floating edit button over the selected slide element and, when clicked, opens the
 * element builder set up for that element's type. Start parks the button below the screen and
 * scales it to the screen width. FixedUpdate moves it beside the "selectionElement" object
 * whenever the calculate flag asks, and picks the text or image sprite. ediClick chooses a handler
 * by currentElement.Type. Each handler tweens the element into place, hides the tools and
 * timeline, slides the builder in and sets the element's editMode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class editElement : MonoBehaviour {
	private mainClass main;
	private elementClass e;

	public Sprite text;
	public Sprite image;

	/// <summary>
	/// Set from outside. It clears only after one successful reposition, so if no element is
	/// selected it stays true and the move is retried on every fixed step.
	/// </summary>
	public bool calculate;
	// Use this for initialization
	void Start () {
		transform.GetComponent<RectTransform> ().position = new Vector3 (0, - Screen.height, 0);
		// Scale is measured against a 1200-pixel reference width, so a 600-pixel-wide screen gives
		// 0.5.
		transform.GetComponent<RectTransform> ().localScale = new Vector3 (Screen.width / 1200f, Screen.width / 1200f, 0);

		main = GameObject.Find ("mainClass").GetComponent<mainClass> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate() {
		if (calculate) {
			if (main.UI.currentElement != null) {
				Vector3 newPosition = GameObject.Find ("Main Camera").GetComponent<Camera> ().WorldToScreenPoint (GameObject.Find ("selectionElement").transform.position);
				// Puts the button 50 pixels left of and below the selection's projected screen
				// point.
				transform.GetComponent<RectTransform> ().position = new Vector3 (newPosition.x - 50, newPosition.y - 50, 0);

				if (main.UI.currentElement.Type == "text") {
					GetComponent<Image> ().sprite = text;
				}

				if (main.UI.currentElement.Type == "image") {
					GetComponent<Image> ().sprite = image;
				}

				calculate = false;
			}
		}
	}

	/// <summary>
	/// Needs a non-null currentElement. Any other type does nothing and leaves clickZoneStatus
	/// unchanged.
	/// </summary>
	public void ediClick() {
		if (main.UI.currentElement.Type == "text") {
			editClickText ();
			main.UI.clickZoneStatus = 1;
		}

		if (main.UI.currentElement.Type == "image") {
			editClickImage ();
			main.UI.clickZoneStatus = 1;
		}

		if (main.UI.currentElement.Type == "slideobject") {
			editClickSlideObject ();
			main.UI.clickZoneStatus = 1;
		}
	}

	public void editClickText() {
		e = main.UI.currentElement;

		// The target y comes from the bounds centre x, so a centre x of 20 gives y -2.
		Vector3 p = new Vector3 (0, -e.bounds.center.x / 10, 2);
		LeanTween.moveLocal (e.gameObject, p, 0.5f).setEaseOutSine ();

		main.UI.revealSpecificElement (main.UI.currentSlide, main.UI.currentElement);
		main.UI.revealTools (false);

		// With a duration of 0 the panel jumps at once. Its offset depends on type: x -1800 for
		// text, x 1050 for image, y -800 for slide objects.
		LeanTween.moveX (GameObject.Find ("elementBuilderMain").GetComponent<RectTransform> (), -1800, 0).setEaseInOutCubic ();
		main.UI.updateUI ("elementBuilder", "up");
		main.UI.updateUI ("timeline", "out");

		// Reads the first word of the first line, so the text must hold at least one word.
		GameObject.Find ("ColorPicker").GetComponent<RawImage> ().color = e.text.wordList [0] [0].colorValue;
		main.UI.currentElement.editMode = true;

		GameObject.Find ("builderMask").GetComponent<Button>().enabled = false;
	}

	public void editClickImage() {
		e = main.UI.currentElement;

		Vector3 p = new Vector3 (0, -e.bounds.center.x / 10, 2);
		LeanTween.moveLocal (e.gameObject, p, 0.5f).setEaseOutSine ();

		main.UI.revealSpecificElement (main.UI.currentSlide, main.UI.currentElement);
		main.UI.revealTools (false);

		LeanTween.moveX (GameObject.Find ("elementBuilderMain").GetComponent<RectTransform> (), 1050, 0).setEaseInOutCubic ();
		main.UI.updateUI ("elementBuilder", "up");
		main.UI.updateUI ("timeline", "out");

		main.UI.currentElement.editMode = true;

		GameObject.Find ("builderMask").GetComponent<Button>().enabled = false;

		// An image that already exists shows Delete instead of Cancel.
		main.EnableDisplayChildrens (GameObject.Find("NewImage_Cancel"), false);
		main.EnableDisplayChildrens (GameObject.Find("NewImage_Delete"), true);
	}

	public void editClickSlideObject() {
		e = main.UI.currentElement;

		Vector3 p = new Vector3 (0, -e.bounds.center.x / 10, 0);
		LeanTween.moveLocal (e.gameObject, p, 0.5f).setEaseOutSine ();

		main.UI.updateUI ("objectScroll", "down");
		main.UI.revealSpecificElement (main.UI.currentSlide, main.UI.currentElement);
		main.UI.revealTools (false);

		LeanTween.moveY (GameObject.Find ("elementBuilderMain").GetComponent<RectTransform> (), -800, 0).setEaseInOutCubic ();
		main.UI.updateUI ("elementBuilder", "up");
		main.UI.updateUI ("timeline", "out");

		main.UI.currentElement.editMode = true;

		main.UI.currentElement.SlideObjetcolorPicker ();

		GameObject.Find ("builderMask").GetComponent<Button>().enabled = false;
	}
}
