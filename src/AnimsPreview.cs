/*
 * Shows a looping sprite animation on this object's UI Image. Frames advance on a timer, hold on
 * the last sprite, and restart from the first every two seconds.
 */
using UnityEngine;
using UnityEngine.UI;



public class AnimsPreview : MonoBehaviour
{

    public Sprite[] images;
    int num;
    public int anim;

    float timer;
    float timer2;
    // Use this for initialization
    void Start()
    {
        timer = 0;
        timer2 = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void FixedUpdate()
    {
        // In FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so both timers
        // advance by a constant amount each call.
        timer += Time.deltaTime;
        timer2 += Time.deltaTime;
        if (timer > .02f)
        {
            num++;
            timer = 0;
        }
        // Holds the last frame until the two-second reset. For example, with 10 sprites, num stops
        // at 9.
        if (num > images.Length - 1)
        {
            num = images.Length - 1;
        }
        if (timer2 > 2)
        {
            timer2 = 0;
            num = 0;
        }
        gameObject.GetComponent<Image>().sprite = images[num];
    }
}
