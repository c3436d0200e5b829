/*
 * Manages scenario thumbnails: on Start it adds one under ScenarioContent for each scenario the
 * user saved. newScenario builds one more from the name field and the three template colour
 * swatches, gives it a single slide, registers it in main.user.scenarios and opens it. Saving it,
 * adding it to the user and making its thumbnail all wait until the scenario reports
 * scenarioLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scenarioClass : MonoBehaviour {

	public mainClass main;

	//references the list the scenario thumbnails go in
	public GameObject parentScenario;

	void Awake() {
		main = GetComponent<mainClass>();
	}

	//one thumbnail for each scenario the user saved
	void Start() {
		parentScenario = GameObject.Find("ScenarioContent");
		foreach (KeyValuePair<string, string> kv in main.user.scenariosUser()) {
			buildScenarioGameObject().addScenario(kv.Key, kv.Value);
		}
	}

	scenarioElement buildScenarioGameObject() {
		GameObject o = Instantiate(main.user.scenarioPrefab);
		o.transform.SetParent(parentScenario.transform, false);
		return o.GetComponent<scenarioElement>();
	}

	public void openScenarioProcess() {
		StartCoroutine(main.UI.currentScenario.getScenario());
	}

	//new scenario on the current template, named by the user, with one slide
	public void newScenario() {
		StartCoroutine(newScenarioProcess());
	}

	IEnumerator newScenarioProcess() {
		scenarioElement s = buildScenarioGameObject();
		s.name = GameObject.Find("newScenarioName").GetComponent<InputField>().text;
		s.gameObject.name = s.name;
		s.Template = main.UI.currentTemplate.name;
		s.Color1 = GameObject.Find("ColorTemplate1").GetComponentInChildren<Image>().color;
		s.Color2 = GameObject.Find("ColorTemplate2").GetComponentInChildren<Image>().color;
		s.Color3 = GameObject.Find("ColorTemplate3").GetComponentInChildren<Image>().color;

		// The first slide shows view 1, lasts time 3 and starts with no elements.
		slideData slide = new slideData();
		slide.ID = 1;
		slide.view = 1;
		slide.time = 3;
		slide.listE = new List<elementData>();
		s.attachSlideData(slide);

		// Keyed by name, so a second scenario with the same name replaces the first in the
		// dictionary.
		main.user.scenarios[s.name] = s;
		s.openScenario();

		// Polls once a frame; if the scenario never loads, it is never saved.
		while (!s.scenarioLoaded) {
			yield return null;
		}
		s.saveFile();
		main.user.addScenarioToUser();
		s.createScenarioThumbnail();
	}
}
