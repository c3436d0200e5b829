/*
 * Swaps an element's visual content for a fresh copy of the image prefab. Awake finds the shared
 * scene objects by name. createImageObject targets the UI's current element. addImageObject clears
 * the element's children, attaches the new instance at the element's origin, gives it the scenario
 * texture keyed by the element's image path, and then has the element recompute its order, scale
 * and bounds.
 */
using UnityEngine;

public class ImageObjectButton : MonoBehaviour
{
    public GameObject prefab;
    public string name;
    public mainClass main;
    public GameObject Builder;

    void Start()
    {

    }

    void Awake()
    {
        main = GameObject.Find("mainClass").GetComponent<mainClass>();
        Builder = GameObject.Find("elementBuilderMain");
    }

    void Update()
    {

    }

    public void createImageObject()
    {
        addImageObject(main.UI.currentElement);
    }

    public void addImageObject(elementClass e)
    {
        destroyObject(e);
        GameObject image = Instantiate(prefab);
        // The bounds are read before reparenting, so they reflect the renderer at the spot where
        // the prefab was spawned.
        e.bounds = image.GetComponentInChildren<MeshRenderer>().bounds; 
        image.transform.SetParent(e.transform);
        image.transform.localPosition = new Vector3(0, 0, 0);
        image.transform.localEulerAngles = new Vector3(0, 0, 0);
        e.transform.localPosition = new Vector3(0, 0, 0);
        main.UI.pickUpMaterial(image, "Image").mainTexture = main.UI.currentScenario.textures[e.img.Path].img;
        e.img.Object = name;
        e.img.gameobjet = image;
        e.Order = e.findOrder();
        e.ScaleImage();
        e.boundsObject();
    }

    private void destroyObject(elementClass e)
    {
        // This array includes the element's own transform, which is why the loop skips it. Destroy
        // is deferred to the end of the frame.
        Transform[] objects = e.gameObject.GetComponentsInChildren<Transform>();
        for (int count = 0; count < objects.Length; count++)
        {
            if (objects[count] != e.transform)
            {
                Destroy(objects[count].gameObject);
            }
        }
        e.Scale = new Vector3(1, 1, 1);

    }
}
