/*
 * Shows a camera feed on this object's renderer and orients and scales the object to match the
 * chosen camera and the screen's aspect ratio.
 */
using UnityEngine;

public class WebcamTexture : MonoBehaviour {

    /// <summary>
    /// Static, so every instance shares one camera texture and only the first Start creates it.
    /// </summary>
    static WebCamTexture camTexture;

    WebCamDevice[] devices;

	// Use this for initialization
	void Start () {

        if(camTexture == null) {
            camTexture = new WebCamTexture();
            devices = WebCamTexture.devices;
            Debug.Log(devices.Length);
        }

        // On later instances camTexture already exists, so the device list must be fetched here.
        if(devices == null) devices = WebCamTexture.devices;

        // With two or more cameras the second device is used; with exactly one, the first is used
        // with a different rotation.
        if(devices.Length>1) {
            camTexture.deviceName = devices[1].name;
            transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else if(devices.Length>0) {
            camTexture.deviceName = devices[0].name;
            transform.localEulerAngles = new Vector3(90, 0, 180);
        }

        // The depth scale is divided by the aspect ratio, so 1920x1080 gives 3.5 / 1.778 ≈ 1.97.
        transform.localScale = new Vector3(3.5f, 1, 3.5f / ((float)Screen.width / Screen.height));

        GetComponent<Renderer>().material.mainTexture = camTexture;

        // The shared texture may already be playing, started by another instance.
        if (!camTexture.isPlaying)
        {
            camTexture.Play();
        }



    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
