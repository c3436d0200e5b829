/*
 * Lets the user drag an image's parent element around the slide. OnMouseDown selects the parent as
 * the UI's current element and, outside edit mode, records the starting mouse position and local
 * position. OnMouseDrag offsets the element from those values. OnMouseExit regenerates the slide
 * thumbnail.
 */
using UnityEngine;

public class imageObjectBehaviour : MonoBehaviour
{
    public mainClass main;

    void Start()
    {

    }

    void Awake()
    {
        main = GameObject.Find("mainClass").GetComponent<mainClass>();
    }

    void Update()
    {

    }

    void FixedUpdate()
    {

    }

    public void OnMouseDown()
    {
        main.UI.currentElement = transform.parent.GetComponent<elementClass>();
        if (!main.UI.currentElement.editMode)
        {
            main.UI.currentElement.mouseInit = Input.mousePosition;
            main.UI.currentElement.posInit = main.UI.currentElement.transform.localPosition;
            main.UI.currentElement.boundsObject();
            main.UI.clickZoneStatus = 1;
        }
    }

    public void OnMouseDrag()
    {
        if (!(main.UI.play.playing || main.UI.currentElement.editMode))
        {
            // Screen.width / 2 is integer division before it is converted to float.
            float cameraX = Screen.width / 2;
            float cameraY = Screen.height / 2;

            // The mouse delta is turned into a percentage of half the screen, with vertical in
            // index 0 and horizontal in index 1. For example, moving 96 px right on a 1920-wide
            // screen gives (96/960)*100 = 10.
            Vector2 mousePosTemp = new Vector2(((Input.mousePosition.y - main.UI.currentElement.mouseInit.y) / cameraY) * 100, ((Input.mousePosition.x - main.UI.currentElement.mouseInit.x) / cameraX) * 100);
            // With a fieldOfView of 60 this gives 16.67, so 10 becomes 0.6 units. A wider field of
            // view moves the element further.
            float coefTemp = 1000 / (GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView);
            // Horizontal mouse motion drives local Y and vertical motion drives local Z. X is left
            // unchanged.
            main.UI.currentElement.Position = main.UI.currentElement.posInit + new Vector3(0, mousePosTemp[1] / coefTemp, mousePosTemp[0] / coefTemp);
            main.UI.currentElement.boundsObject();
            main.UI.currentScenario.needSave = true;
        }
    }

    public void OnMouseExit()
    {
        StartCoroutine(main.UI.currentSlide.createThumbnail());
        main.UI.clickZoneStatus = 0;
    }

}
