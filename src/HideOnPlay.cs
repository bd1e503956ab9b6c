using UnityEngine;

/**
 * HideOnPlay
 * Turn off mesh renderer on game screen
 * Usefull for debug game references
 */
public class HideOnPlay : MonoBehaviour {
	public bool debubModeOn;
	// Use this for initialization
	void Start () {
		if(!this.debubModeOn){
			// Renderer stays visible only when debubModeOn is set.
			this.renderer.enabled = false;
		}
	}
}
