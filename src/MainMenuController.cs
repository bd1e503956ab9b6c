using UnityEngine;

/**
 * MainMenuController
 * 
 * Controller of the main menu screen
 */
public class MainMenuController : MonoBehaviour {	
	
	/**
	 * Callback function of start button
	 */
	private void onStartClick (){		
		// Starts the first match through the loading scene.
		LoadNextSceneController.openNextScene("Match01");
	}
}
