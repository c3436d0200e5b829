using UnityEngine;

public class ColorObject : MonoBehaviour {

	//the colour this slot picks for, as Colors.colorPickUp reads it
	public string nameColor;
	public mainClass main;

	void Awake() {
		main = GameObject.Find("mainClass").GetComponent<mainClass>();
	}

	public void openColorPicker() {
		main.UI.colorMode = nameColor;
		LeanTween.scale(GameObject.Find("ColorUIBuilder").GetComponent<RectTransform>(), new Vector3(1, 1, 1), .2f).setEase(LeanTweenType.easeOutQuad);
	}
}
