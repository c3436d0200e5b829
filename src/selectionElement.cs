/*
 * Fits this object's transform around the element currently selected in main.UI so that it frames
 * that element. The work runs once per request: something sets calculate, then the next
 * FixedUpdate recomputes the transform and clears the flag. Position, rotation and scale come from
 * the element's stored bounds combined with its scale, with a different axis mapping for each Type
 * ("text", "image" or "slideobject"). Any other type leaves the transform unchanged.
 */
using UnityEngine;


public class selectionElement : MonoBehaviour {



    private mainClass main;
    private Vector3 center;
    private Vector3 s;
    public bool calculate;

	// Use this for initialization
	void Start () {
        main = GameObject.Find("mainClass").GetComponent<mainClass>();
	}
	
	// Update is called once per frame
	void Update () {	
	}

    void FixedUpdate() {

        if (calculate)
        {
            boundsObject();
            // Clearing the flag makes each request a single recomputation; if it stayed set, the
            // frame would be refitted on every physics step.
            calculate = false;
        }

    }

    //calulcate the bounds of objects for the prduct selector
    void boundsObject() {

        // With nothing selected the frame keeps whatever pose it last had.
        if (main.UI.currentElement != null)
        {
            Transform pro = main.UI.currentElement.transform; // element
            if (main.UI.currentElement.Type == "text")
            {
                // The bounds centre is scaled by the element's local scale and mapped with z onto
                // negative x. For example, centre (0,1,2) at scale 1 gives offset (-2,1,0).
                center = Vector3.Scale(main.UI.currentElement.bounds.center, (main.UI.currentElement.transform).localScale);
                transform.position = pro.position + new Vector3(-center.z, center.y, 0);
                transform.rotation = pro.rotation * Quaternion.Euler(0, 0, 180);
                transform.localScale = Vector3.Scale(pro.localScale, main.UI.currentElement.bounds.size);
            }
            if (main.UI.currentElement.Type == "image")
            {
                Transform r;

                r = pro.parent;
                transform.position = main.UI.currentElement.transform.position;
                // The frame follows the parent's rotation turned -90 about y, then rolled by
                // rotation.x, so the element must have a parent.
                transform.rotation = r.rotation * Quaternion.Euler(0, -90, 0) * Quaternion.Euler(0, 0, main.UI.currentElement.rotation.x);
                s = main.UI.currentElement.bounds.size;
                Vector3 elementScale = main.UI.currentElement.Scale;
                // Axes are swapped to match that turned frame: bounds y times scale z becomes x,
                // bounds z times scale y becomes y, and bounds x times scale x becomes z.
                transform.localScale = new Vector3(s.y * elementScale.z, s.z * elementScale.y, s.x * elementScale.x);
            }
            if (main.UI.currentElement.Type == "slideobject")
            {
                Transform r;

                r = pro.parent;
                transform.position = main.UI.currentElement.transform.position;
                transform.rotation = r.rotation * Quaternion.Euler(0, -90, 0);
                s = main.UI.currentElement.bounds.size;
                Vector3 elementScale = main.UI.currentElement.Scale;
                // Unlike images, each bounds axis keeps its own scale axis, and only x and y trade
                // places.
                transform.localScale = new Vector3(s.y * elementScale.y, s.x * elementScale.x, s.z * elementScale.z);
            }
        }

    }

}
