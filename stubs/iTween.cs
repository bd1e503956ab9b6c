/*
 * Stand-in for iTween, the tweening library: Hash and MoveTo only. MoveTo eases the object's local or
 * world x, y and z to the given values over "time" seconds, then removes itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	private Vector3 from;
	private Hashtable args;
	private float elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.from = tween.position;
	}

	private bool isLocal => args.ContainsKey("islocal") && (bool)args["islocal"];

	private Vector3 position {
		get { return isLocal ? transform.localPosition : transform.position; }
		set { if (isLocal) transform.localPosition = value; else transform.position = value; }
	}

	private float to(string axis, float start) => args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : start;

	void Update() {
		elapsed += Time.deltaTime;
		float t = Math.Min(1, elapsed / Convert.ToSingle(args["time"]));
		float eased = 1 - (1 - t) * (1 - t);
		Vector3 end = new Vector3(to("x", from.x), to("y", from.y), to("z", from.z));
		position = from + (end - from) * eased;
		if (t >= 1) Destroy(this);
	}
}
