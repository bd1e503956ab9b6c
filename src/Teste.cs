using UnityEngine;

public class Teste : MonoBehaviour {

	public int layerNumber = 0;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Resets the layer every frame, so any other layer change is overwritten.
		gameObject.layer = layerNumber;
	}
}
