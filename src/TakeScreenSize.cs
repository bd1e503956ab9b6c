using UnityEngine;

public class TakeScreenSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Scales the object to the screen size in pixels, one unit per pixel.
		transform.localScale = new Vector3(Screen.width, Screen.height, 1);
	}
}
