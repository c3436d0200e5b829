/*
 * mainClass is the hub the other scripts reach through the "mainClass" object. Its Awake collects
 * the sibling components, so UIClass, userClass and the others are reached through one reference.
 * It also fixes the two forms of the persistent data path and creates the Save folders before
 * anything saves. Start then loads the built-in template scene on top of the current one. The rest
 * are shared helpers for hashing, colours, textures and child visibility.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainClass : MonoBehaviour {

	//references to the app's parts, on the same object
	public UIClass UI;
	public userClass user;
	public templateClass template;
	public networkClass network;
	public scenarioClass scenario;

	public string relativePath;
	public string relativePathDownload;

	public bool startApp = true;

	void Awake() {
		UI = GetComponent<UIClass>();
		user = GetComponent<userClass>();
		template = GetComponent<templateClass>();
		network = GetComponent<networkClass>();
		scenario = GetComponent<scenarioClass>();

		relativePath = "file://" + Application.persistentDataPath + "/";
		relativePathDownload = Application.persistentDataPath + "/";

		Directory.CreateDirectory(relativePathDownload + "Save/Scenarios/");
		Directory.CreateDirectory(relativePathDownload + "Save/Thumbnails/");
	}

	void Start() {
		//the built-in template scene
		SceneManager.LoadScene("ARROW01", LoadSceneMode.Additive);
	}

	public string Md5Sum(string strToEncrypt) {
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		// Returns 32 lowercase hex characters; slideClass uses this to name thumbnail textures.
		return System.Convert.ToHexStringLower(hash);
	}

	public Color floatToColor(float[] c) {
		// Reads only the first three entries; alpha is always 1.
		return new Color(c[0], c[1], c[2]);
	}

	//resampled copy of a texture
	public Texture2D Resize(Texture2D source, int width, int height) {
		Color[] from = source.GetPixels();
		Color[] to = new Color[width * height];
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				// Nearest-neighbour sampling with integer division. For a 4x4 source resized to
				// 2x2, pixel (1,1) reads from[(1*4/2)*4 + 1*4/2], which is from[10], the source
				// pixel (2,2).
				to[y * width + x] = from[(y * source.height / height) * source.width + x * source.width / width];
			}
		}
		Texture2D result = new Texture2D(width, height);
		result.SetPixels(to);
		result.Apply();
		return result;
	}

	public void EnableDisplayChildrens(GameObject o, bool show) {
		for (int i = 0; i < o.transform.childCount; i++) {
			// Only the direct children change; o itself and deeper descendants keep their active
			// state.
			o.transform.GetChild(i).gameObject.SetActive(show);
		}
	}
}
