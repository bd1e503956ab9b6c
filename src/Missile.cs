using UnityEngine;

/**
 * Missile
 */
public class Missile : MonoBehaviour {
	/**
	 * missile speed
	 */
	public float speed;
	/**
	 * missile target
	 */
	public Transform target;
	/**
	 * Prefab explosion effect
	 */
	public GameObject prefabDetonatorFX;
	private Vector3 force;
	private Vector3 relativeTorque;
	/**
	 * Set on the first contact, as the missile is destroyed only at the end of the frame
	 */
	private bool exploded;
	
	// Use this for initialization
	void Start () {
		// Collider is turned on 0.2 s after spawn so the missile does not hit what fired it.
		this.Invoke("enableCollider", 0.2f);
	}
	
	private void enableCollider(){
		this.gameObject.collider.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.target == null){
			transform.position += transform.forward * this.speed * Time.deltaTime;
		}else{
			// With a target the missile homes by facing it each frame, otherwise it flies
			// straight.
			transform.LookAt(this.target);
			transform.position += transform.forward * this.speed * Time.deltaTime;
		}		
	}
	/**
	 * On trigger missile
	 */
	void OnTriggerStay(Collider other) {		
		// Stay also detonates, so a missile already overlapping something when its collider turns
		// on still explodes.
		OnTriggerEnter(other);
	}
	
	void OnTriggerEnter(Collider other) {		
		if(this.exploded){
			return;
		}
		this.exploded = true;
		Instantiate(this.prefabDetonatorFX,this.transform.position, this.transform.rotation);
		if(other.tag == "Player"){
			GameController.sharedInstance().onHitPlayer ( other.gameObject , GameController.GunType.missile);
		}else if(other.tag == "Enemy"){
			GameController.sharedInstance().onHitEnemy ( other.gameObject , GameController.GunType.missile);
		}		
		// Any trigger contact destroys the missile; only Player and Enemy tags take damage.
		Destroy (this.gameObject);						
	}
}
