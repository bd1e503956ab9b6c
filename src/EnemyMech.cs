using UnityEngine;

/// <summary>
/// Enemy robot: patrols waypoints, aims its head, fires on cooldown and handles missile and shock
/// hits.
/// </summary>
public class EnemyMech : MonoBehaviour {
	public float shockCooldownTime 				= 1.0f;
	public float headRotationSpeed 				= 0.1f;
	public float minimalDistanceFromPlayer		= 2;
	/**
	 * Current life
	 */
	public float life							= 100;
	/**
	 * Maximal life
	 */
	public float maxLife						= 100;
	/**
	 * Cooldown time between the attacks
	 */
	public float cooldownTime					= 2;
	/**
	 * To identifier wich kind of behavior this enemy currently have
	 */
	public EnemyType enemyType;
	/**
	 * Reference to AI Path script
	 */
	public EnemyAI enemyAI;
	/**
	 * Reference to player target point
	 */
	public Transform playerTargetPoint;
	/**
	 * Reference to target point
	 */
	public Transform targetPoint;
	
	/**
	 * Waypoint pivot used only if this is an AI enemy
	 */
	public GameObject Waypoints;
	/**
	 * Waypoints debug color
	 */
	public Color wayPointColor;
	/**
	 * All mesh renderers of mech, to change the color shock effect
	 */
	public Renderer[] listOfRedender;
	/**
	 * All mesh shock renderers of mech, to change the color shock effect
	 */
	public Material shockMaterial;
	/**
	 * Lightning effect
	 */
	public Lighting lighting;
	/**
	 * lightning audio source
	 */
	public AudioSource soundShock;
	
	//	----------------------------- View propreties
	/**
	 * Cube pivot to old in order to rotade when aims the player
	 */
	public Transform headPivot;
	/**
	 * Cube pivot to old in order to listen the view angle
	 */
	public Transform viewPivot;
	/**
	 * Pivot to mark the minimal view angle (in degree 0)
	 */
	public Transform limitView;
	/**
	 * View layer
	 */
	public LayerMask visibleLayers;
	/**
	 * Current mech status
	 */
	public GameController.MechStatus mechStatus;
	/**
	 * prefab the missile
	 */
	public GameObject prefabShot;
	/**
	 * List of current animations
	 */
	public string[] listOfAnimations;	
	
	/**
	 * List of spawn points for bullets
	 */
	public Transform[] listOfSpanwPoints;
	/**
	 * 
	 * Reference to the last animation played
	 */
	public Animation currentAnimation;
	
	private Transform[] listOfWaypoints;
	private int wayPointStep 					= 1;
	private int waypointIndex					= 0;
	private bool attackEnabled					= true;
	private float minimalAttackDistance;	
	private Quaternion headDefaultRotation; 
	private bool canSeeTarget;
	/**
	 * Current spawn point to fire a new bullet
	 */
	private int spanwPointIndex					= 0;
	/**
	 * Just wait until the player starts his magic
	 */
	private bool seeking						= false;
	
	/**
	 * Default material for all renderers
	 */
	private Material[] listOfDefaultMaterial; 
	/**
	 * Last mech status cached to recorver the informaion for shock mode
	 */
	private GameController.MechStatus previousMechStatus;
	/**
	 * reference to cameraTarget to move camera when enemy die
	 */
	public Transform finishCameraPivot;
	public Lifebar lifebar;

	// Use this for initialization
	void Start () {
		// Default materials are saved so the shock material can be swapped back later.
		this.listOfDefaultMaterial		= new Material[this.listOfRedender.Length];		
		for(int i=0;i < this.listOfRedender.Length;i++){
			this.listOfDefaultMaterial[i] = listOfRedender[i].material;
		}
		
		// Attack range is the head-to-limitView distance; the player must be closer than this to
		// be fired on.
		this.minimalAttackDistance		= Vector3.Distance(this.limitView.position, this.headPivot.position);
		this.headDefaultRotation		= this.headPivot.localRotation;
		
		//aight it is a enemy with waypoint functionalities		
		if(this.Waypoints != null && this.Waypoints.transform.childCount > 0){
			this.listOfWaypoints = new Transform[this.Waypoints.transform.childCount];			
			for(int i =0;i<this.Waypoints.transform.childCount; i++){
				this.listOfWaypoints[i] = this.Waypoints.transform.GetChild(i);
			}
			//hide all points
			foreach(Transform trf in this.listOfWaypoints){
				trf.gameObject.renderer.enabled = false;
			}			
			this.enemyAI.target 	= this.listOfWaypoints[this.waypointIndex];	
			enemyAI.character		= gameObject;
		}else{
			// Without waypoints the enemy never moves and the waypoint list stays null.
			this.enemyAI.canMove	= false;
			return;
		}
		
		
		
	}
		
	//---------------------------------------- Private tools
	/**
	 * Performs an attack to player
	 */
	private void performAttack(){
		// Shots cycle through the spawn points in turn and are destroyed after 10 s if they hit
		// nothing.
		GameObject shot = (GameObject)Instantiate(this.prefabShot, this.listOfSpanwPoints[this.spanwPointIndex].position,this.listOfSpanwPoints[this.spanwPointIndex].rotation);
		shot.transform.LookAt(this.playerTargetPoint);
		Destroy(shot,10);						
		spanwPointIndex++;			
		if(spanwPointIndex == this.listOfSpanwPoints.Length){
			spanwPointIndex = 0;
		}
	}
	
	public void attack(){		
		if(this.attackEnabled){
			//enable colldown time between the attacks
			this.attackEnabled = false;
			//check if the target is too close to enemy
			if(this.minimalAttackDistance	 > Vector3.Distance(this.viewPivot.position, this.playerTargetPoint.position)){				
				Vector3 forward = viewPivot.TransformDirection(Vector3.forward);
				RaycastHit rch;
				// The ray is cast along viewPivot's forward, which Update points at the player, so
				// a wall in between blocks the shot.
				if(Physics.Raycast(this.viewPivot.position, forward, out rch, minimalAttackDistance, this.visibleLayers.value)){
					if(rch.transform.tag == "Player")
					{
						this.canSeeTarget = true;						
						// A seeker switches its AI target to the player once, on its first
						// sighting.
						if(this.enemyType == EnemyType.seeker && !this.seeking){
							this.seeking = true;
							enemyAI.target = playerTargetPoint;
							enemyAI.Start();
						}
						this.performAttack();	
					}else{
						this.canSeeTarget = false;
					}
				}else{					
					this.canSeeTarget = false;
				}				
			}else{
				this.canSeeTarget = false;
			}
			//resume cooldown time
			this.Invoke("enableAttack", this.cooldownTime);
		}
	}
	/**
	 * Enable attack after enemy cooldong time
	 */
	private void enableAttack(){
		this.attackEnabled = true;
	}
	//---------------------------------------- AI Functions	
	/**
	 * AI callback function
	 * dispatched when the AI start to move on target
	 */
	public void onGoingToTarget(){
		if(this.mechStatus != GameController.MechStatus.hit && this.mechStatus != GameController.MechStatus.die  && this.mechStatus != GameController.MechStatus.inative){
			this.mechStatus	= GameController.MechStatus.walk;		
		}
	}
	/**
	 * AI callback function
	 * dispatched when the AI reach the target
	 */
	public void onTargetReached(){
		this.mechStatus	= GameController.MechStatus.idle;
		// Ping-pong patrol: the step reverses at either end, e.g. 0,1,2,1,0,1.
		if(this.wayPointStep > 0 && this.waypointIndex == this.listOfWaypoints.Length-1){
			this.wayPointStep = -1;
		}else if(this.wayPointStep < 0 && this.waypointIndex == 0){
			this.wayPointStep = 1;
		}
		if(this.listOfWaypoints.Length > 1){
			this.waypointIndex += this.wayPointStep;
		}
		
		// Watchers advance the index but never get a new target, so they stay put.
		if(this.enemyType != EnemyType.watcher){
			enemyAI.target	= this.listOfWaypoints[this.waypointIndex];	
			enemyAI.Start();
		}
	}
	
	//---------------------------------------- Mech Modes
	
	private void watcher(){
		switch (mechStatus) {	
			case GameController.MechStatus.idle:
				currentAnimation.CrossFade(GameController.MECH_AT_IDLE);	
				return;		
		}
	}
	
	private void walker(){
		switch (mechStatus) {	
			case GameController.MechStatus.walk:
				currentAnimation.CrossFade(GameController.MECH_AT_RUN);	
				break;
						
			case GameController.MechStatus.idle:
				currentAnimation.CrossFade(GameController.MECH_AT_IDLE);	
				break;
		}
		
		// Walkers stop and idle inside minimalDistanceFromPlayer, and move again outside it.
		if(Vector3.Distance(this.transform.position,this.playerTargetPoint.position) < this.minimalDistanceFromPlayer){
			enemyAI.canMove = false;
			mechStatus = GameController.MechStatus.idle;
		}else{
			enemyAI.canMove = true;
		}
	}
	
	private void seeker(){
		switch (mechStatus) {	
			case GameController.MechStatus.walk:
				currentAnimation.CrossFade(GameController.MECH_AT_RUN);	
				break;
						
			case GameController.MechStatus.idle:
				currentAnimation.CrossFade(GameController.MECH_AT_IDLE);	
				break;
		}
		
		if(Vector3.Distance(this.transform.position,this.playerTargetPoint.position) < this.minimalDistanceFromPlayer){
			enemyAI.canMove = false;
			mechStatus = GameController.MechStatus.idle;
		}else{
			enemyAI.canMove = true;
			// Unlike walker, seeker forces walk whenever out of range.
			mechStatus = GameController.MechStatus.walk;
		}
	}
	
	/**
	 * Call for all renderings
	 */
	void FixedUpdate (){
		// The head only tracks the player while the last attack check saw it, otherwise it eases
		// back to its default pose.
		if(mechStatus != GameController.MechStatus.hit 
		   && this.mechStatus != GameController.MechStatus.die  
		   && this.mechStatus != GameController.MechStatus.inative
		){
			if(this.canSeeTarget){
				headPivot.LookAt(this.playerTargetPoint.position);
			}else{
				//linear turn		
				headPivot.localRotation = Quaternion.Slerp(this.headPivot.localRotation, this.headDefaultRotation, this.headRotationSpeed * Time.deltaTime);
			}	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(mechStatus == GameController.MechStatus.hit){
			this.enemyAI.canMove = false;
			currentAnimation.CrossFade(GameController.MECH_AT_GETTING_HIT);
		}else	
		if(mechStatus == GameController.MechStatus.die){
			this.enemyAI.canMove = false;
			currentAnimation.CrossFade(GameController.MECH_AT_DYING);			
		}else
		if(mechStatus == GameController.MechStatus.idle || mechStatus == GameController.MechStatus.walk){
			if(enemyType == EnemyType.watcher){
				//watcher mode
				this.watcher();
			}else
			if(enemyType == EnemyType.walker){
				//walk mode
				this.walker();
			}else
			if(enemyType == EnemyType.seeker){
				//walk mode
				this.seeker();
			}
			this.viewPivot.LookAt(this.playerTargetPoint.position);		
			this.attack();			
		}
	}
	/**
	 * Reset mech hit mode to normal stand by mode
	 */
	private void resetHitMode(){
		// Runs 0.5 s after a missile hit; a survivor goes back to its type's normal state.
		if(life > 0){
			if(enemyType == EnemyType.walker || enemyType == EnemyType.seeker){
				mechStatus = GameController.MechStatus.walk;
				enemyAI.canMove = true;
			}else{	
				mechStatus = GameController.MechStatus.idle;
			}
			
		}else if(mechStatus != GameController.MechStatus.die){
			if (GameController.sharedInstance().checkVictory()){
				// Last enemy killed: slow motion and a close camera on finishCameraPivot before
				// the victory menu.
				Time.timeScale = 0.75f;
				SmoothFollow2D followCamera = Camera.main.gameObject.GetComponent<SmoothFollow2D>();
				followCamera.enabled	= false;
				SmoothFollow3D followCamera3D = Camera.main.gameObject.GetComponent<SmoothFollow3D>();
				followCamera3D.target	= this.finishCameraPivot;
				followCamera3D.enabled	= true;
				Camera.main.fieldOfView = 40;				
				this.lifebar.gameObject.SetActive(false);
				mechStatus 			= GameController.MechStatus.die;
				// The dead mech and all its children go to the dead-mech layer.
				GameController.sharedInstance().moveToLayer(this.transform, GameController.LAYER_DEAD_MECH);
				this.Invoke("makeInative", 1.0f);
			}else{
				this.lifebar.gameObject.SetActive(false);
				mechStatus 			= GameController.MechStatus.die;
				GameController.sharedInstance().moveToLayer(this.transform, GameController.LAYER_DEAD_MECH);
				this.Invoke("makeInative", 3.0f);			
			}
		}
	}
	
	private void makeInative(){
		mechStatus = GameController.MechStatus.inative;
		// Victory is checked again once the body turns inactive.
		GameController.sharedInstance().checkVictory();
	}
	
	/**
	 * Recover mech from shock mode;
	 */
	private void recoverFromShock(){		
		soundShock.Stop();
		// Only a mech still frozen by the shock comes back; a hit or death since then stands.
		if(mechStatus == GameController.MechStatus.inative){
			this.enemyAI.canMove 		= true;
			mechStatus 					= previousMechStatus;
			if(mechStatus == GameController.MechStatus.hit){
				this.resetHitMode();
			}
		}
		lighting.stop();
		currentAnimation.Play();
		for(int i=0;i < this.listOfRedender.Length;i++){			
			listOfRedender[i].material = this.listOfDefaultMaterial[i];
		}
	}
	
	/**
	 *On receive shock hit
	 */
	private void onShockHit(){	
		soundShock.Play();
		this.enemyAI.canMove	= false;
		// Shock freezes the mech as inactive and restores the prior status after
		// shockCooldownTime; a hit's pending reset waits for the recovery, and a second shock
		// keeps the status from before the first.
		CancelInvoke("resetHitMode");
		if(mechStatus != GameController.MechStatus.inative){
			previousMechStatus		= mechStatus;
		}
		currentAnimation.Stop();		
		mechStatus				= GameController.MechStatus.inative;		
		for(int i=0;i < this.listOfRedender.Length;i++){			
			listOfRedender[i].material = this.shockMaterial;
		}		
		lighting.start();		
		this.Invoke("recoverFromShock", this.shockCooldownTime);
	}
	
	private void onMissileHit(){
		// A newer hit cancels the pending reset, so rapid hits keep the mech in hit state 0.5 s
		// past the last one.
		CancelInvoke("resetHitMode");
		// Each missile-type hit costs 20 life; at maxLife 100, five hits kill.
		life -= 20;		
		lifebar.update(this.life,this.maxLife);
		mechStatus = GameController.MechStatus.hit;
		currentAnimation.CrossFade(GameController.MECH_AT_GETTING_HIT);
		this.Invoke("resetHitMode", 0.5f);
	}
	
	/**
	 * On gets hit
	 */
	public void onHitMech(GameController.GunType gunType){
		// Hits on a mech at or below zero life are ignored.
		if(this.life > 0){
			switch(gunType){
			case GameController.GunType.missile:
				this.onMissileHit();
				break;
			case GameController.GunType.doubleMissile:
				this.onMissileHit();
				break;
			case GameController.GunType.seeker:
				this.onMissileHit();
				break;
			case GameController.GunType.shocker:
				this.onShockHit();
				break;
				
			}
		}
	}
	
	/**
	 * Callback debug waypoints when selected
	 */
	void OnDrawGizmos (){
		if(this.Waypoints != null && this.Waypoints.transform != null){
			Gizmos.color = this.wayPointColor;
			Transform lastPoint	= null ;			
			// Lines join the waypoint children in their hierarchy order.
			foreach(Transform trfPoint in this.Waypoints.transform){						
				if(lastPoint == null){
					lastPoint = trfPoint;
				}else{	
					Gizmos.DrawLine(lastPoint.position, trfPoint.position);										
					lastPoint = trfPoint;
				}			
			}
		}	
	}
	
	public enum EnemyType{
		watcher,	//stand by and watch the player over agent points, shot when player is on agent view 
		walker,		//Walk between agent points and shot when player is on agent view 
		seeker		//receives and order from another agent to follow the player and shot when player is on agent view 
	};
}
