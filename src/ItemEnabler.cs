using UnityEngine;

/**
 * ItemEnabler
 * Enable or disable an item based on the tag which is on playerPrefs
 */

public class ItemEnabler : MonoBehaviour {
	
	public string tag;
	
	// Use this for initialization
	void Start () {
		// A missing key reads as 0, so the item is hidden unless its stored value is positive.
		this.gameObject.SetActive(PlayerPrefs.GetInt(this.tag) > 0);		
	}
}
