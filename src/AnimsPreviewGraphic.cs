/*
 * Plays a looping frame preview from the preview sprites, but only while the UI's current element
 * is in edit mode. The mainClass object is looked up by name in Start and read every fixed step.
 * Frames advance on a short timer, hold at the last sprite, and wrap to the first every two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class AnimsPreviewGraphic : MonoBehaviour
{

    public Texture2D[] images;
    public Sprite[] preview;
    int num;
    public int anim;
    public mainClass main;
    float timer;
    float timer2;
    // Use this for initialization
    void Start()
    {
        timer = 0;
        timer2 = 0;
        num = 0;
        main = GameObject.Find("mainClass").GetComponent<mainClass>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void FixedUpdate()
    {
        // With no current element, or one not in edit mode, both timers and the frame index
        // freeze. The preview resumes from the same frame later.
        if (main.UI.currentElement != null)
            if (main.UI.currentElement.editMode)
            {
                timer += Time.deltaTime;
                timer2 += Time.deltaTime;
                if (timer > .02f)
                {
                    num++;
                    timer = 0;
                }
                // Clamping here keeps num a valid index between the two-second resets.
                if (num > preview.Length - 1)
                {
                    num = preview.Length - 1;
                }
                if (timer2 > 2)
                {
                    timer2 = 0;
                    num = 0;
                }
                gameObject.GetComponent<Image>().sprite = preview[num];

            }
    }
}
