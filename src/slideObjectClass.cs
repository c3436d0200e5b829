using UnityEngine;


public class slideObjectClass : MonoBehaviour {



    public int id;
    public int slide;
    public GameObject obj;
    public slideObjectData data;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Awake gives each instance its own slideObjectData before any Start runs.
    /// </summary>
    void Awake() {
        data = new slideObjectData();

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
