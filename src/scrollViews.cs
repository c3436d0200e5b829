using UnityEngine;

/// <summary>
/// Only holds Screens, whose value is set in the Inspector.
/// </summary>
public class scrollViews : MonoBehaviour {

	//number of views the scroll view shows
	public int Screens;
}
