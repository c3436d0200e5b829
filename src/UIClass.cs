/*
 * UIClass holds the editor's shared selection: the current element, slide, scenario and template.
 * It also holds flags that ColorObject (colorMode) and scaleElement (scaleTool) set. It slides
 * panels with LeanTween, shows and hides element renderers per slide, and recolours the template's
 * materials. A new element follows one path. createText or addImage builds it through
 * currentScenario, marks it creation and editMode and makes it currentElement. Later,
 * elementBuilderButtonDown registers it with the slide and scenario, confirms it by type and
 * closes the builder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleFileBrowser;

public class UIClass : MonoBehaviour {

	public elementClass currentElement;
	public scenarioElement currentScenario;
	public slideClass currentSlide;
	public templateElement currentTemplate;

	public string colorMode;
	public int clickZoneStatus;
	public bool scaleTool;

	public playClass play;

	public Dictionary<string, fontClass> fontList;

	public mainClass main;

	void Awake() {
		main = GetComponent<mainClass>();
		play = GetComponent<playClass>();
	}

	//one entry for each font that a font button offers
	void Start() {
		// There is one fontClass for each font button found; two buttons with the same font share
		// one entry, the later overwriting.
		fontList = new Dictionary<string, fontClass>();
		foreach (fontButtonScript f in FindObjectsOfType<fontButtonScript>()) {
			fontList[f.font] = new fontClass();
		}
	}

	public Material pickUpMaterial(GameObject o, string name) {
		foreach (Renderer r in o.GetComponentsInChildren<Renderer>()) {
			foreach (Material m in r.materials) {
				// Returns the first material whose name contains the given text, searching every
				// renderer in o and its children; null if none matches.
				if (m.name.Contains(name)) return m;
			}
		}
		return null;
	}

	//moves a panel in ("up") or out of the screen ("down", "out")
	public void updateUI(string panel, string direction) {
		// "down" gives -Screen.height and "out" gives +Screen.height. "up" or any other word gives
		// 0. Only the y of the anchored position is tweened.
		float y = 0;
		if (direction == "down") y = -Screen.height;
		if (direction == "out") y = Screen.height;
		LeanTween.moveY(GameObject.Find(panel).GetComponent<RectTransform>(), y, 0.3f).setEaseOutCubic();
	}

	public void revealTools(bool reveal) {
		main.EnableDisplayChildrens(GameObject.Find("Tools"), reveal);
	}

	public void splashscreen(bool show) {
		main.EnableDisplayChildrens(GameObject.Find("Splashscreen"), show);
	}

	public void revealElement(elementClass e, bool reveal) {
		foreach (Renderer r in e.GetComponentsInChildren<Renderer>()) {
			r.enabled = reveal;
		}
	}

	public void revealSpecificElement(slideClass slide, elementClass e) {
		foreach (elementClass other in slide.ListE) {
			// Hides every other element of the slide and shows e. e is shown even when it is not
			// in the slide's list.
			revealElement(other, other == e);
		}
		revealElement(e, true);
	}

	public void revealSlideElements(slideClass slide) {
		foreach (slideClass s in currentScenario.Slides.Values) {
			foreach (elementClass e in s.ListE) {
				// Goes through every slide of the scenario, so elements of all other slides are
				// hidden.
				revealElement(e, s == slide);
			}
		}
	}

	public IEnumerator previewFrameFromPath(string url, Action<Texture2D> result) {
		WWW www = new WWW(url);
		yield return www;
		// The callback runs only after the download has finished, since the coroutine waits on www
		// first.
		result(www.texture);
		www.Dispose();
	}

	public IEnumerator changeTemplateColor(string materialName, Color c) {
		foreach (Renderer r in FindObjectsOfType<Renderer>()) {
			foreach (Material m in r.sharedMaterials) {
				// Changes sharedMaterials, so every renderer that uses a matching material changes
				// colour.
				if (m.name.Contains(materialName)) m.color = c;
			}
		}
		yield return null;
	}

	//the open scenario's colours on the template, which is then ready for it
	public IEnumerator colorTemplate() {
		if (currentScenario != null) {
			yield return StartCoroutine(changeTemplateColor("COLORTEMPLATE1", currentScenario.Color1));
			yield return StartCoroutine(changeTemplateColor("COLORTEMPLATE2", currentScenario.Color2));
			yield return StartCoroutine(changeTemplateColor("COLORTEMPLATE3", currentScenario.Color3));
		}
		// The template is marked ready even when no scenario is open and nothing was recoloured.
		currentTemplate.readyForScenario = true;
	}

	public Texture2D LoadPNG(string filePath) {
		Texture2D tex = null;
		if (File.Exists(filePath)) {
			// Returns null if the file is missing. LoadImage resizes the 2x2 texture to the
			// image's size.
			tex = new Texture2D(2, 2);
			tex.LoadImage(File.ReadAllBytes(filePath));
		}
		return tex;
	}

	public void confirmTemplateCam() {
		GameObject.Find("Main Camera").transform.position = currentTemplate.startPoint;
	}

	public void UIStart() {
		foreach (slideClass s in currentScenario.Slides.Values) {
			StartCoroutine(s.createThumbnail());
		}
	}

	//closes the element builder; a new element joins its slide and scenario
	public void elementBuilderButtonDown() {
		if (currentElement != null) {
			// Edit mode ends and the element tweens back to its stored Position whether it is new
			// or not.
			currentElement.editMode = false;
			LeanTween.moveLocal(currentElement.gameObject, currentElement.Position, 0.5f);
			if (currentElement.creation) {
				// The ID comes from the scenario's element table, and the slide, scenario and
				// slide data get the element only once. creation is cleared before the type's
				// confirm step.
				currentElement.ID = currentElement.indexElement(currentScenario.Elements);
				currentElement.Slide = currentSlide.ID;
				currentSlide.ListE.Add(currentElement);
				currentScenario.Elements[currentElement.ID] = currentElement;
				currentSlide.data.listE.Add(currentElement.data);
				currentElement.creation = false;
				if (currentElement.Type == "text") currentElement.confirmTextCreation();
				if (currentElement.Type == "image") currentElement.confirmImageCreation();
				if (currentElement.Type == "slideobject") currentElement.confirmSlideObjectCreation();
			}
			revealSlideElements(currentSlide);
		}
		updateUI("elementBuilder", "down");
		updateUI("timeline", "up");
		GameObject.Find("builderMask").GetComponent<Button>().enabled = true;
		revealTools(true);
	}

	void newElement(elementClass e, string type) {
		e.Type = type;
		e.creation = true;
		e.editMode = true;
		currentElement = e;
	}

	//a text element on the current slide from the typed text, in the chosen or first font
	public void createText() {
		// A selected text element keeps its font; otherwise the first fontList key is used. First
		// throws if fontList is empty.
		string font = currentElement != null && currentElement.Type == "text" ? currentElement.Font : fontList.Keys.First();
		elementClass e = currentScenario.buildTextGameObject(currentSlide);
		e.text = new TextElement();
		e.text.Text = GameObject.Find("textBuilder_newText").GetComponent<InputField>().text;
		newElement(e, "text");
		e.Font = font;
	}

	public void updateText() {
		currentElement.text.Text = GameObject.Find("textBuilder_updateText").GetComponent<InputField>().text;
		// Assigns Font to itself so its setter runs again with the new text.
		currentElement.Font = currentElement.Font;
	}

	//an image element in the first frame, with the image the user picks
	public void addImage() {
		elementClass e = currentScenario.buildImageGameObject(currentSlide);
		e.img = new imageElement();
		e.img.Object = FindObjectOfType<ImageObjectButton>().name;
		// The element's data shares the image's data object, so later changes to img.Data show in
		// the saved data.
		e.data.imageData = e.img.Data;
		e.img.Animation = 1;
		newElement(e, "image");
		// Picking a file starts createImg with its path; cancelling destroys the unfinished
		// element's object.
		FileBrowser.ShowLoadDialog(path => StartCoroutine(e.createImg(path)), () => Destroy(e.gameObject));
	}

	public void updateImg() {
		elementClass e = currentElement;
		// No cancel callback is passed, so cancelling here leaves the element as it was.
		FileBrowser.ShowLoadDialog(path => StartCoroutine(e.updateImg(path)), null);
	}
}
