/*
 * Plays this object's audio each time any collider enters its trigger.
 */
using UnityEngine;

public class Steps : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		audio.Play();
	}
}
