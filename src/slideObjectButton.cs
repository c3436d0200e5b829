using UnityEngine;

public class slideObjectButton : MonoBehaviour {

    public GameObject prefab;
    public mainClass main;
    public GameObject Builder;
        

	// Use this for initialization
	void Start () {
		
	}

    void Awake() {
        main = GameObject.Find("mainClass").GetComponent<mainClass>();
        Builder = GameObject.Find("elementBuilderMain");
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Replaces any selected slideobject with a new instance of prefab. The instance sits at local
    /// origin under the current slide's Loc and becomes currentElement.
    /// </summary>
    public void addSlideObject() {

        // Runs before currentElement is overwritten, otherwise the old slideobject would lose its
        // reference. Selections of other types are not destroyed.
        removeOld();


        //this is the prefab object
        GameObject s_elem = Instantiate(prefab);

        //creating a new elementClass and giving it the parent gameobject
        main.UI.currentElement = s_elem.GetComponent<elementClass>();          
        main.UI.currentElement.slideobjet = new slideObjectElement();
        // Bounds are read before reparenting, so they reflect the spawn position. The prefab needs
        // a MeshRenderer in its children.
        main.UI.currentElement.bounds = s_elem.GetComponentInChildren<MeshRenderer>().bounds;
        s_elem.transform.SetParent(main.UI.currentSlide.Loc);
        s_elem.transform.localPosition = new Vector3(0, 0, 0);
        slideObjectElement so = main.UI.currentElement.slideobjet;

        slideObjectData data = new slideObjectData();
        main.UI.currentElement.data.objectData = data;
        // One data instance is shared by the element's data and the slide object, so changes
        // through either are seen by both.
        so.Data = data;

        //initialize
        main.UI.currentElement.Type = "slideobject";
        main.UI.currentElement.transform.localEulerAngles = new Vector3(0, -90, -90);
        main.UI.currentElement.Rotation = 0;
        main.UI.currentElement.Tilt = 0;

        main.UI.currentElement.slideobjet.Name = prefab.name;
        main.UI.currentElement.slideobjet.Path = string.Empty;

        main.UI.currentElement.editMode = true;
        main.UI.currentElement.creation = true; //make sure to set creation to be false after setting all data

        //set the animation to default 1 and update order to highest
        main.UI.currentElement.slideobjet.Animation = 1;
        main.UI.currentElement.Order = main.UI.currentElement.findOrder();

        main.UI.currentElement.SlideObjetcolorPicker();


    }

    private void removeOld() {

        if (main.UI.currentElement != null && main.UI.currentElement.Type == "slideobject")
        {
            Destroy(main.UI.currentElement.gameObject);
        }
    }

}
