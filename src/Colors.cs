/*
 * Applies a preset color when its button is picked. main.UI.colorMode decides the target: the
 * current element's text or object colors, or one of the current scenario's three template colors.
 * Then it closes the color picker and refreshes the current slide's thumbnail.
 */
using UnityEngine;
using UnityEngine.UI;

public class Colors : MonoBehaviour
{

    public Color thisColor;
    public mainClass main;
    // Use this for initialization
    void Start()
    {
        main = GameObject.Find("mainClass").GetComponent<mainClass>();

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void colorPickUp()
    {

        // Each mode is tested on its own. Only the "text" mode also tints the scene object
        // "ColorButtonElement".
        if (main.UI.colorMode == "text")
        {
            main.UI.currentElement.colorText = thisColor;
            GameObject.Find("ColorButtonElement").GetComponent<Image>().color = thisColor;
        }
        if (main.UI.colorMode == "ColorObject1")
        {
            main.UI.currentElement.colorObject1 = thisColor;
        }
        if (main.UI.colorMode == "ColorObject2")
        {
            main.UI.currentElement.colorObject2 = thisColor;
        }

        // Template colors go through the scenario's Color properties. Those properties also record
        // the RGB in the scenario's save data and recolor the template UI.
        if (main.UI.colorMode == "ColorTemplate1")
        {

            main.UI.currentScenario.Color1 = thisColor;
        }
        if (main.UI.colorMode == "ColorTemplate2")
        {

            main.UI.currentScenario.Color2 = thisColor;
        }
        if (main.UI.colorMode == "ColorTemplate3")
        {

            main.UI.currentScenario.Color3 = thisColor;
        }
        // Shrinks the picker to zero scale over 0.2 seconds instead of disabling it. Then it
        // regenerates the slide thumbnail so it reflects the new color.
        LeanTween.scale(GameObject.Find("ColorUIBuilder").GetComponent<RectTransform>(), new Vector3(0, 0, 0), .2f).setEase(LeanTweenType.easeOutQuad);
        StartCoroutine(main.UI.currentSlide.createThumbnail());
    }
}
