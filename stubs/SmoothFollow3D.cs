/*
 * Stand-in for the SmoothFollow3D camera script: while enabled, the camera stands behind and above
 * its target and looks at it.
 */
using UnityEngine;

public class SmoothFollow3D : MonoBehaviour {
	public Transform target;
	public float distance = 6;
	public float height = 3;

	void LateUpdate() {
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}
