/*
 * Moves a shock projectile along its forward axis while spinning it about its own z axis. On its
 * first trigger contact it spawns a detonation effect, reports a Player or Enemy hit to
 * GameController as a shocker hit, and destroys itself.
 */
using UnityEngine;

public class Shocker : MonoBehaviour {

	public float speed;
	
	public float turnSpeed;

	public GameObject prefabDetonatorFX;

	private Vector3 force;
    private Vector3 relativeTorque;

	// Set on the first contact, as the shot is destroyed only at the end of the frame.
	private bool exploded;

	void Start() {
		Invoke("enableCollider", 0.2f);
	}

	void enableCollider() {
		gameObject.collider.enabled = true;
	}

	void Update () {
		transform.position += transform.forward * speed * Time.deltaTime;	
		constantForce.relativeTorque = new Vector3(0 , 0, turnSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Forwarding Stay lets a contact that was already overlapping when the collider came on still
	/// detonate.
	/// </summary>
	void OnTriggerStay(Collider other) {
		OnTriggerEnter (other);
	}
	
	void OnTriggerEnter(Collider other) {

		if (exploded) {
			return;
		}
		exploded = true;

		Instantiate(prefabDetonatorFX, transform.position, transform.rotation);

		if (other.tag == "Player") {
			GameController.sharedInstance().onHitPlayer(other.gameObject, GameController.GunType.shocker);
		}else if (other.tag == "Enemy") {
			GameController.sharedInstance().onHitEnemy(other.gameObject, GameController.GunType.shocker);
		}

		Destroy(this.gameObject);
	}}
