/*
 * Returns to the MainMenu scene when its button handler is called.
 */
using UnityEngine;

public class ThanksController : MonoBehaviour {

	public void onButtonMainMenuClicked() {
		LoadNextSceneController.openNextScene("MainMenu");
	}
}
