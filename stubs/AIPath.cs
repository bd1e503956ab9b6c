/*
 * Stand-in for AIPath, the A* Pathfinding Project's mover: no path search. While canMove, it walks its
 * object straight over the floor to the target at speed, facing the way it goes. Start sets it off
 * again toward the target; OnSetOff and OnTargetReached tell a subclass when it sets off and arrives.
 */
using UnityEngine;

public class AIPath : MonoBehaviour {
	public Transform target;
	public bool canMove = true;
	public float speed = 3;
	public float endReachedDistance = 0.2f;
	private bool settingOff;
	private bool targetReached;

	public virtual void Start() {
		settingOff = true;
		targetReached = false;
	}

	protected virtual void OnSetOff() {}

	public virtual void OnTargetReached() {}

	protected void Update() {
		if (target == null || !canMove) return;
		Vector3 way = target.position - transform.position;
		way.y = 0;
		bool arrived = way.magnitude <= endReachedDistance;
		if (settingOff || targetReached && !arrived) {
			settingOff = targetReached = false;
			OnSetOff();
		}
		if (arrived) {
			if (!targetReached) {
				targetReached = true;
				OnTargetReached();
			}
			return;
		}
		transform.rotation = Quaternion.LookRotation(way);
		transform.position += way.normalized * System.Math.Min(speed * Time.deltaTime, way.magnitude);
	}
}
