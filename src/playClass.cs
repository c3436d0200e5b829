using System.Collections;
using UnityEngine;

public class playClass : MonoBehaviour {

	public bool playing;
	public mainClass main;

	void Awake() {
		main = GetComponent<mainClass>();
	}

	public void play() {
		if (!playing) {
			StartCoroutine(playProcess());
		}
	}

	//each slide in order: its elements go to their start, animate the next frame, and the slide lasts its timing
	IEnumerator playProcess() {
		playing = true;
		foreach (slideClass slide in main.UI.currentScenario.Slides.Values) {
			foreach (elementClass e in slide.ListE) {
				e.startAnim = true;
			}
			yield return null;
			foreach (elementClass e in slide.ListE) {
				e.anim = true;
			}
			yield return new WaitForSeconds(slide.Timing);
		}
		playing = false;
	}
}
