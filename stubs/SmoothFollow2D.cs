/*
 * Stand-in for the SmoothFollow2D camera script: while enabled, the camera follows its target over
 * the floor, keeping its own height and the offset it had from the target when it started.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour {
	public Transform target;
	private Vector3 offset;

	void Start() {
		offset = transform.position - target.position;
	}

	void LateUpdate() {
		Vector3 p = target.position + offset;
		transform.position = new Vector3(p.x, transform.position.y, p.z);
	}
}
