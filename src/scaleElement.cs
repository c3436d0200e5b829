/*
 * scaleElement is the scale handle: after calculate is set, the next FixedUpdate places it 50
 * pixels up and right of selectionElement's screen point, once. Pressing it records the current
 * element's scale and the mouse position. Dragging then has the element rescale and recheck its
 * bounds from those starting values.
 */
using UnityEngine;

public class scaleElement : MonoBehaviour {

	private mainClass main;
	public bool calculate;

	void Start() {
		main = GameObject.Find("mainClass").GetComponent<mainClass>();
	}

	//placed at the corner of the selection
	void FixedUpdate() {
		if (calculate && main.UI.currentElement != null) {
			Vector3 newPosition = GameObject.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(GameObject.Find("selectionElement").transform.position);
			transform.GetComponent<RectTransform>().position = new Vector3(newPosition.x + 50, newPosition.y + 50, 0);
			// calculate is cleared, so the handle moves only when something sets it again.
			calculate = false;
		}
	}

	public void OnMouseDown() {
		main.UI.scaleTool = true;
		main.UI.currentElement.scaleInit = main.UI.currentElement.Scale;
		main.UI.currentElement.mouseInit = Input.mousePosition;
	}

	public void OnMouseDrag() {
		main.UI.currentElement.scaleObj();
		main.UI.currentElement.boundsObject();
	}
}
