/*
 * Keeps the user's account fields, scenario names and template metadata in Save/user.dat, written
 * with BinaryFormatter. On Start, testUser loads the file or creates a blank one. The Email,
 * Password and Code setters copy values into userFile, which must exist before they are used.
 * saveTemplate and the property setters change only memory until saveUser rewrites the file.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// The persisted shape. scenarios maps each scenario name to its template, as written by
/// addScenarioToUser.
/// </summary>
[System.Serializable]
class userData {

	public string email;
	public string password;
	public bool help;
	public string code;
	public Dictionary <string,string> scenarios;
	public List <templateData> templates ;
	public bool templateLoading;

}

/// <summary>
/// A plain-array copy of a template's settings. startPoint holds x, y and z, and slideobjects maps
/// each key to [view, id, ratio].
/// </summary>
[System.Serializable]
	class templateData {

		public string name;
		public string cat;
		public int rebuild;
		public float [] startPoint;
		public int camMode;
		public float HDRI;
		public string path;
		public int numViews;
		public Dictionary<int, float[]> slideobjects;

	}



public class userClass : MonoBehaviour {

	/// <summary>
	/// Must be non-null before any property setter runs; createUserFile and retrieveUser assign it
	/// first.
	/// </summary>
	userData userFile;

	public bool help;
	public bool status;

	private string email;
	private string password;
	private string code;

	public Dictionary <string,scenarioElement> scenarios;

	public string userStatus = string.Empty;

	public mainClass  main;

	public GameObject scenarioPrefab;

	public void Start() {

		testUser();
	}
	void Update() {
	}

	//Properties
	public string Email {
		
		get {
			return email;
		}
		set {
			email = value;
			userFile.email = value;
		}
	}

	public string Password {

		get {
			return password;
		}
		// The private field keeps the value as given, while the file gets a salted hash. Each set
		// draws a new salt, so the same password gives a different stored string each time.
		set {
			password = value;
			userFile.password = hashPassword(value);
		}

	}

	public string Code {
		get {
			return code;
		}
		set {
			code = value;
			userFile.code = value;
		}
	}


	//utils functions

	//salted PBKDF2 hash of the password, the form it is saved in
	static string hashPassword(string value) {
		// Uses a 16-byte random salt and PBKDF2-SHA256 with 100000 iterations to derive a 32-byte
		// key. The stored form is "<salt>:<hash>" in Base64, that is 24 characters, a colon, then
		// 44 characters.
		byte[] salt = RandomNumberGenerator.GetBytes(16);
		byte[] hash = Rfc2898DeriveBytes.Pbkdf2(value, salt, 100000, HashAlgorithmName.SHA256, 32);
		return System.Convert.ToBase64String(salt) + ":" + System.Convert.ToBase64String(hash);
	}

	/// <summary>
	/// Returns a copy, so callers can change it without touching userFile.
	/// </summary>
	public Dictionary<string,string> scenariosUser() {

		Dictionary<string,string> names = new Dictionary<string, string>();
		 
		foreach (KeyValuePair<string,string> kv in userFile.scenarios) {
			names[kv.Key] = kv.Value;
		}

		return(names);

	}

	public void testUser() {

		main = GetComponent<mainClass>();

		scenarios = new Dictionary<string, scenarioElement>();


		// Whether user.dat exists decides between loading it and creating it.
		FileInfo file = new FileInfo(main.relativePathDownload + "Save/user.dat");
		if (file.Exists) {

			retrieveUser();
			userStatus = "created";

		} else {
			createUserFile();
			userStatus = "new";

		}


	}

	//sauvegarde des infos utilisateurs ET des scenarios

	//Ouvre et lit le fichier binaire regroupant les infos utilisateurs
	public void retrieveUser() { 

		userFile = new userData();

		BinaryFormatter bf = new BinaryFormatter();

		using FileStream file = File.Open(main.relativePathDownload + "Save/user.dat", FileMode.Open);

		userFile = (userData)bf.Deserialize(file);

		file.Close();

		email = userFile.email;
		// After loading, password holds the stored salt:hash string, not the value that was
		// originally set.
		password = userFile.password;
		code = userFile.code;

		// A null email also differs from string.Empty, so status becomes true in that case too.
		if(email!=string.Empty) {



			status = true;
		}
		else status = false;

	}


	//Créé le fichier binaire vierge regroupant les infos utilisateurs
	public void createUserFile() {

		userFile = new userData();

		// userFile is created first so these setters can write into it. The empty password is
		// hashed like any other.
		Email = string.Empty;
		Password = string.Empty;
		Code = string.Empty;

		userFile.templates = new List <templateData>();

		userFile.scenarios = new Dictionary <string, string>();

		// Writing at once means the next testUser finds the file and loads it.
		saveUser ();

	}

	//Sauvegarde dans le fichier binaire
	public void saveUser() {

		BinaryFormatter bf = new BinaryFormatter();

		// FileMode.Create replaces any existing file, so each save writes the whole userData
		// again.
		FileStream file = File.Open(main.relativePathDownload + "Save/user.dat", FileMode.Create);

		bf.Serialize (file, userFile);

		file.Close();
	}




	public int userTemplatesCount() {

		return userFile.templates.Count;
	}

	public void saveTemplate(templateElement e) {

		templateData t = new templateData();
		t.path = e.path;
		t.name = e.name;
		t.cat = e.cat;
		t.rebuild = e.rebuild;
		t.startPoint = new float[3] {e.startPoint[0],e.startPoint[1],e.startPoint[2]};
		t.camMode = e.camMode;
		t.HDRI = e.HDRI;
		t.numViews = e.numViews;
		t.slideobjects = e.slideobjectsSerialized;


		// Removing entries with the same name first keeps one record per template name.
		userFile.templates.RemoveAll(old => old.name == t.name);
		userFile.templates.Add(t);
	} 


	/// <summary>
	/// Builds a templateElement for each stored record, restores its fields and slide placeholders,
	/// registers it in templateList by name and starts loading its thumbnail. load(true) is called
	/// before those thumbnails finish.
	/// </summary>
	public IEnumerator templatesUser(System.Action<bool> load) {

		for(int i=0;i<userFile.templates.Count;i++) {

			templateData t = userFile.templates[i];

			templateElement template = main.template.buildTemplateGameObject();

			template.name = t.name;
			template.cat = t.cat;


			template.rebuild = t.rebuild;
			template.startPoint = new Vector3(t.startPoint[0],t.startPoint[1],t.startPoint[2]);
			template.camMode = t.camMode;
			template.HDRI = t.HDRI;
			template.path = t.path;
			template.numViews = t.numViews;
			template.slideobjects = new Dictionary<int,placeHolder>();

			if(t.slideobjects != null) {
				foreach (KeyValuePair<int, float[]> kv in t.slideobjects) {
					template.slideobjects[kv.Key] = new placeHolder ();
					// The view index comes back as an int, and the id goes through float
					// formatting, so 0f gives "slideobject0".
					template.slideobjects[kv.Key].view = (int)kv.Value[0];
					template.slideobjects[kv.Key].name = "slideobject" + kv.Value[1];
					template.slideobjects[kv.Key].ratio = kv.Value[2];
				}
			}


			main.template.templateList[template.name] = template;


			StartCoroutine(template.findThumbnail());

		}

		load (true);
		yield return null;


	}



	public void addScenarioToUser() {

		userFile.scenarios[main.UI.currentScenario.name] = main.UI.currentScenario.template;

		saveUser();

	}

	/// <summary>
	/// Deletes the scenario's .dat file and, if present, its folder recursively, then drops it from
	/// both dictionaries and saves.
	/// </summary>
	public void removeScenarioToUser(string name) {
		File.Delete (main.relativePathDownload + "Save/Scenarios/" + name + ".dat");

		string folder = main.relativePathDownload + "Save/Scenarios/" + name + "/";
		if(Directory.Exists(folder)) Directory.Delete(folder,true);

		scenarios.Remove (name);

		userFile.scenarios.Remove(name);

		saveUser();

	}



}
