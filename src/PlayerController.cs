/*
 * Drives the player's mech: it turns the head toward a target, moves by mouse-click destinations
 * and joystick input, fires shots, and runs a status machine (idle, walk, hit, die, inative) that
 * Update reads to pick animations. Movement toward a clicked point is handed to playerAI, which
 * reports back through onGoingToTarget and onTargetReached. setTarget schedules attacks with
 * Invoke timers. onHitMech sends damage either down the missile path, which cuts life and enters
 * hit, or down the shock path, which freezes the mech and swaps its materials. Hit, die and
 * inative block head turning, steering and joystick moves.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	/// <summary>
	/// When true, missile-type hits leave life and status untouched; shocks still apply.
	/// </summary>
	public bool isInvincible;

	public Animation characterAnimation;

	/// <summary>
	/// Slerp factor per second; at 0.1 with a 0.02 s physics step the head covers 0.2% of the
	/// remaining angle each FixedUpdate.
	/// </summary>
	public float headRotationSpeed = 0.1f;

	/// <summary>
	/// Head pose captured in Start, eased back to whenever there is no target.
	/// </summary>
	private Quaternion headDefaultRotation;

	public GameController.MechStatus mechStatus;

	/// <summary>
	/// Seconds a shock keeps the mech frozen before recoverFromShock runs.
	/// </summary>
	public float shockCooldownTime = 1f;

	/// <summary>
	/// Seconds after an accepted setTarget before another one is accepted.
	/// </summary>
	public float cooldownTime = 1f;

	public GameController.GunType currentGunType = GameController.GunType.missile;

	public PlayerAI playerAI;

 	public GameObject playerTargetPoint;

	public Transform floor;

	public LayerMask guideLayer;

	public Transform headPivot; 

	public Transform target;

	/// <summary>
	/// Shots rotate through these in order; doubleMissile always uses entries 0 and 1, so it needs
	/// at least two.
	/// </summary>
	public Transform[] listOfSpanwPoints;

	private Vector3 direction; 

	public float speed = 1f;

	/// <summary>
	/// Next spawn point for a shot, wrapped to 0 after the last.
	/// </summary>
	private int spanwPointIndex = 0;

	public Renderer[] listOfRedender;

	/// <summary>
	/// Indexed like listOfRedender, so shock recovery can put each renderer's material back.
	/// </summary>
	private Material[] listOfDefaultMaterial;

	public Material shockMaterial;

	public Lighting lighting;

	/// <summary>
	/// True from an accepted setTarget until unlockAttack runs cooldownTime seconds later.
	/// </summary>
	public bool isAttackLocked = false;

	public GameObject prefabShotMissile;

	public GameObject prefabShotSeeker;

	public GameObject prefabShotShocker;

	public AudioSource soundShock;

	public Transform finishCameraPivot;

	public float life = 100;

	public float maxLife = 100;

	public CharacterController characterController;

	public Lifebar lifebar;

	/// <summary>
	/// Status to return to after a shock; written only when the mech isn't already inative.
	/// </summary>
	private GameController.MechStatus previousMechStatus;

	// Use this for initialization
	void Start () {
		// Looks up the destination marker by name; playerAI is pointed at it below, so a click
		// moves the mech by moving this object.
		playerTargetPoint = GameObject.Find("PlayerTargetPoint");

		// Reading Renderer.material gives each renderer its own material instance, and that
		// instance is what shock recovery restores.
		listOfDefaultMaterial = new Material[listOfRedender.Length];

		for (int x = 0; x < listOfRedender.Length; x++) {
			listOfDefaultMaterial[x] = listOfRedender[x].material;
		}

		this.playerAI.character = this.gameObject;

		this.playerAI.target = playerTargetPoint.transform;			

		this.mechStatus = GameController.MechStatus.idle;

		this.life = this.maxLife;

		this.headDefaultRotation = headPivot.localRotation;
	}

	/// <summary>
	/// Makes the first onGoingToTarget call do nothing, so the mech stays idle until a later call
	/// reports movement.
	/// </summary>
	private bool initialized = false;

	/// <summary>
	/// Called as playerAI heads to its target; switches to walk unless the status is hit, die or
	/// inative, which keep their own status.
	/// </summary>
	public void onGoingToTarget() {

		if (!initialized) {
			initialized = true;
			return;
		}

		if (this.mechStatus != GameController.MechStatus.hit &&
			this.mechStatus != GameController.MechStatus.die && 
			this.mechStatus != GameController.MechStatus.inative) {
			this.mechStatus = GameController.MechStatus.walk;
		}
	}

	public void onTargetReached() {
		this.mechStatus = GameController.MechStatus.idle;
	}

	/// <summary>
	/// Runs each physics step. With a target it eases the head toward it in world space. With none,
	/// which removeTarget causes 2 s after an attack, it eases back to the Start pose in local
	/// space.
	/// </summary>
	void lookAtTarget() {

		if (target != null) {
			Debug.DrawLine(headPivot.position, target.position);
			
			Quaternion rotation = Quaternion.LookRotation(target.position - headPivot.position);
			
			headPivot.rotation = Quaternion.Slerp(headPivot.rotation, rotation, headRotationSpeed * Time.deltaTime);
		}
		else {
			headPivot.localRotation = Quaternion.Slerp(headPivot.localRotation, headDefaultRotation, headRotationSpeed * Time.deltaTime);
		}
	}

	void guideMech() {

		// Only the frame the left button goes down counts; a ray up to 1000 units on guideLayer
		// must hit an object tagged Floor, and that point becomes the new destination.
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			// Does the ray intersect any objects 
			if (Physics.Raycast (ray, out hit, 1000, guideLayer)) { 
				if (hit.transform.tag == "Floor") {
					this.playerAI.canMove = true;
					playerTargetPoint.transform.position = hit.point;
				}
			}
		}

	}

	void FixedUpdate () {
		if (this.mechStatus != GameController.MechStatus.hit &&
		    this.mechStatus != GameController.MechStatus.die &&
		    this.mechStatus != GameController.MechStatus.inative) {
			lookAtTarget();		
		}
	}

	public void onUpdateJoystick(Vector3 inputTouch) {
		// The pad's vertical drag walks along x and its horizontal drag along z.
		if (inputTouch != Vector3.zero &&
		    this.mechStatus != GameController.MechStatus.hit &&
		    this.mechStatus != GameController.MechStatus.die &&
		    this.mechStatus != GameController.MechStatus.inative) {
			// Normalizing makes any nonzero input move at full speed: (0.1, 0.1) and (1, 1) both
			// travel speed units per second along the same diagonal.
			direction = new Vector3(inputTouch.x, 0, inputTouch.y).normalized;
			characterController.Move(direction * speed * Time.deltaTime);
		}
	} 

	// Update is called once per frame
	void Update () {

		// Hit has no case here because onMissileHit starts its animation directly; inative plays
		// nothing new.
		if (this.mechStatus == GameController.MechStatus.idle) {
			characterAnimation.CrossFade(GameController.MECH_AT_IDLE);
		}if (this.mechStatus == GameController.MechStatus.walk) {
			characterAnimation.CrossFade(GameController.MECH_AT_RUN);
		}else if (this.mechStatus == GameController.MechStatus.die) {
			characterAnimation.CrossFade(GameController.MECH_AT_DYING);
		}

		if (this.mechStatus != GameController.MechStatus.hit &&
			this.mechStatus != GameController.MechStatus.die &&
		    this.mechStatus != GameController.MechStatus.inative) {
			guideMech();
		}
	}

	/// <summary>
	/// Spawns the shot for currentGunType, aims every shot at target, destroys each after 10 s,
	/// then advances the spawn index; with three points, successive shots leave from 0, 1, 2, 0.
	/// </summary>
	private void performAttack() {

		GameObject shotGameObject = null;
		GameObject shotGameObject2 = null;

		if (currentGunType == GameController.GunType.missile) {
			shotGameObject = (GameObject) Instantiate(prefabShotMissile, 
			                                          listOfSpanwPoints[spanwPointIndex].position, 
			                                          listOfSpanwPoints[spanwPointIndex].rotation);

		}else if (currentGunType == GameController.GunType.doubleMissile) {
			shotGameObject = (GameObject) Instantiate(prefabShotMissile, 
			                                          listOfSpanwPoints[0].position, 
			                                          listOfSpanwPoints[spanwPointIndex].rotation);

			shotGameObject2 = (GameObject) Instantiate(prefabShotMissile, 
			                                           listOfSpanwPoints[1].position, 
			                                           listOfSpanwPoints[spanwPointIndex].rotation);

		}else if (currentGunType == GameController.GunType.seeker) {
			shotGameObject = (GameObject) Instantiate(prefabShotSeeker, 
			                                          listOfSpanwPoints[spanwPointIndex].position, 
			                                          listOfSpanwPoints[spanwPointIndex].rotation);

			// Only seeker shots get the target stored on their Missile component.
			Missile missile = shotGameObject.GetComponent<Missile>();
			missile.target = target;
		}else if (currentGunType == GameController.GunType.shocker) {
			shotGameObject = (GameObject) Instantiate(prefabShotShocker, 
			                                          listOfSpanwPoints[spanwPointIndex].position, 
			                                          listOfSpanwPoints[spanwPointIndex].rotation);
		}


		shotGameObject.transform.LookAt(target);

		Destroy(shotGameObject, 10f);

		if (shotGameObject2 != null) {
			shotGameObject2.transform.LookAt(target);
			Destroy(shotGameObject2, 10f);
		}

		spanwPointIndex++;

		if (spanwPointIndex == listOfSpanwPoints.Length) {
			spanwPointIndex = 0;
		}
	}

	private void unlockAttack() {
		isAttackLocked = false;
	}

	private void removeTarget() {
		this.target = null;
	}

	/// <summary>
	/// Calls during the cooldown are ignored, target included. With cooldownTime 1, a call at t = 0
	/// fires at 0.5, clears target at 2, and the next call is accepted from t = 1. A call accepted
	/// at 1 cancels the pending clear and pushes it to 3.
	/// </summary>
	public void setTarget(Transform target) {
		if (!isAttackLocked) {
			isAttackLocked = true;
			Invoke("unlockAttack", cooldownTime);

			this.target = target;
			Invoke("performAttack", 0.5f);

			CancelInvoke("removeTarget");
			Invoke("removeTarget", 2f);
		}
	}

	/// <summary>
	/// Runs 0.5 s after a missile hit, or at once when a shock ends over a hit. With life left the
	/// mech returns to idle. At zero or below it starts the death sequence, guarded by the die
	/// check so it runs once.
	/// </summary>
	private void resetHitMode() {	

		if (life > 0) {			
			this.mechStatus = GameController.MechStatus.idle;
			this.playerAI.canMove = true;
		}else if (this.mechStatus != GameController.MechStatus.die) {

			SmoothFollow2D smoothFollow2D = Camera.main.gameObject.GetComponent<SmoothFollow2D>();
			smoothFollow2D.enabled = false;

			SmoothFollow3D smoothFollow3D = Camera.main.gameObject.GetComponent<SmoothFollow3D>();
			smoothFollow3D.target = finishCameraPivot;
			smoothFollow3D.enabled = true;

			Camera.main.fieldOfView = 60f;


			// Invoke runs on scaled time, so the 3 s wait below lasts 4 real seconds at this 0.75
			// scale.
			Time.timeScale = 0.75f;
			this.playerAI.canMove = false;

			lifebar.gameObject.SetActive(false);

			this.mechStatus = GameController.MechStatus.die;

			GameController.sharedInstance().moveToLayer(transform, GameController.LAYER_DEAD_MECH);

			Invoke ("makeInative", 3);
		}
	}

	/// <summary>
	/// Ends the death sequence: inative blocks all input, and the failed menu is shown.
	/// </summary>
	private void makeInative() {
		this.mechStatus = GameController.MechStatus.inative;

		GameController.sharedInstance().showMenuFailed();
	} 

	/// <summary>
	/// Restarts the current level by reloading its scene.
	/// </summary>
	private void reload() {
		Application.LoadLevel (Application.loadedLevelName);
	}

	private void recoverFromShock() {

		soundShock.Stop();

		// Only a mech still frozen by the shock comes back; a hit or death since then stands.
		if (this.mechStatus == GameController.MechStatus.inative) {
			this.playerAI.canMove = true;
			this.mechStatus = previousMechStatus;
			if (this.mechStatus == GameController.MechStatus.hit) {
				resetHitMode();
			}
		}
		lighting.stop();
		// Play with no clip name restarts the default clip stopped in onShockHit.
		characterAnimation.Play();

		for (int x = 0; x < listOfRedender.Length; x++) {
			listOfRedender[x].material = listOfDefaultMaterial[x];
		}
	}

	/// <summary>
	/// Freezes the mech for shockCooldownTime: sound, stopped animation, shock material on every
	/// renderer and lighting stay on until recoverFromShock undoes them.
	/// </summary>
	private void onShockHit() {
		soundShock.Play();
		this.playerAI.canMove = false;

		// The status before the shock is saved so recoverFromShock can restore it; a hit's pending
		// reset waits for the recovery, and a second shock keeps the status from before the first.
		CancelInvoke("resetHitMode");
		if (this.mechStatus != GameController.MechStatus.inative) {
			previousMechStatus = this.mechStatus;
		}
		characterAnimation.Stop();

		this.mechStatus = GameController.MechStatus.inative;


		for (int x = 0; x < listOfRedender.Length; x++) {
			listOfRedender[x].material = shockMaterial;
		}

		lighting.start();

		Invoke("recoverFromShock", shockCooldownTime);
	}

	/// <summary>
	/// Each hit costs 20 life, so 100 lasts five hits; the fifth leaves 0, and resetHitMode then
	/// takes the death branch.
	/// </summary>
	private void onMissileHit() {

		if (!isInvincible) {
			// Cancelling first lets rapid hits extend the hit state: hits at 0 and 0.3 s reset at
			// 0.8 s.
			CancelInvoke("resetHitMode");

			life -= 20;
			lifebar.update(life, maxLife);
			this.mechStatus = GameController.MechStatus.hit;
			characterAnimation.CrossFade(GameController.MECH_AT_GETTING_HIT);

			this.playerAI.canMove = false;

			Invoke("resetHitMode", 0.5f);
	}
	}

	/// <summary>
	/// Ignored once life is 0 or below, so a dying mech takes no further damage; the three missile
	/// kinds share one damage path.
	/// </summary>
	public void onHitMech(GameController.GunType gunType) {

		if (life > 0) {
			if (gunType == GameController.GunType.missile) {
				onMissileHit();
			}else if (gunType == GameController.GunType.seeker) {
				onMissileHit();
			}else if (gunType == GameController.GunType.doubleMissile) {
				onMissileHit();
			}else if (gunType == GameController.GunType.shocker) {
				onShockHit();
			}
		}
	}
}
