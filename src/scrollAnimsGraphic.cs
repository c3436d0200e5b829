using UnityEngine;

/// <summary>
/// Only holds the array, which is set in the Inspector.
/// </summary>
public class scrollAnimsGraphic : MonoBehaviour {

	//the graphic animations a text can take
	public AnimsPreviewGraphic[] animations;
}
