/*
 * Stores the requested scene name in PlayerPrefs and opens the loading scene, which loads that
 * stored scene five seconds later.
 */
using UnityEngine;

public class LoadNextSceneController : MonoBehaviour {

	public static void openNextScene(string sceneName){
		PlayerPrefs.SetString("NEXT_SCENE_NAME",sceneName);		
		Application.LoadLevel("LoadScene");
	}
	
	void Start () {
		this.Invoke("loadNextScene",5);
	}
	
	private void loadNextScene(){		
		Application.LoadLevel(PlayerPrefs.GetString("NEXT_SCENE_NAME"));
	}
}
