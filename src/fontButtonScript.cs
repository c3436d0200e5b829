using UnityEngine;


public class fontButtonScript : MonoBehaviour
{

    public string font;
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
    /// <summary>
    /// main.UI.currentElement must be set, or this throws.
    /// </summary>
    public void changeFont()
    {
        main.UI.currentElement.Font = font;
    }
}
