/*
 * Holds shared match state behind a static instance set in Awake, so other scripts can reach it
 * from their own Start onward. Start collects the enemies tagged Enemy and the Player's
 * controller. Missile hits are routed to the player or to the struck enemy mech, and button
 * callbacks set the player's gun type. Pause, victory and scene changes are driven through
 * Time.timeScale and LoadNextSceneController.
 */
using UnityEngine;

/*
 * GameController
 * Oversees the game default controls
 */

public class GameController : MonoBehaviour {	

	public enum MechStatus{
		idle,
		walk,
		hit,
		die,
		inative
	}
	public enum GunType{
		missile,
		shocker,
		seeker,
		doubleMissile
	}
		
	public GameObject menuPause;
	public GameObject menuVictory;
	public GameObject menuFailed;
	public string	  nextMatch;
	
	public static int LAYER_DEAD_MECH = 10;
	public static string MECH_AT_IDLE = "Mech03@Idle";
	public static string MECH_AT_RUN = "Mech03@Run";
	public static string MECH_AT_SHOOTTING = "Mech03@Shooting01";
	public static string MECH_AT_GETTING_HIT = "Mech03@GettingHit01";
	public static string MECH_AT_DYING = "Mech03@Die01";
	
	
	 
	private static GameController instance;
	
	private PlayerController playerController;
	/// <summary>
	/// Saved on pause so resume brings back the speed that was running, such as 0.75 during the
	/// final kill's slow motion, instead of 1.
	/// </summary>
	private float previousTimeScale;
	private GameObject[] listOfEnemies;
	
	void Awake(){
		instance = this;
	}
	
	public static GameController sharedInstance(){
		return instance;
	}
		
	// Use this for initialization
	void Start () {			
		Time.timeScale = 1;
		// Enemies are gathered once here, so checkVictory counts only the mechs present when the
		// scene starts.
		GameController.sharedInstance().listOfEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		GameController.sharedInstance().playerController = GameObject.Find( "Player" ).GetComponent< PlayerController >();
	}
	
	
	//-----------------------------------------------------------------
	public bool checkVictory(){
		bool allAreDead = true;
		// Stops at the first enemy with life above zero; an empty enemy list counts as all dead.
		for(int i=0;i<listOfEnemies.Length; i++){
			EnemyMech enemyMech = listOfEnemies[i].GetComponent<EnemyMech>();
			if(enemyMech.life > 0){
				allAreDead = false;
				break;
			}
		}
		if(allAreDead){
			// Invoke runs on scaled time, so at the 0.75 slow motion these 4 seconds take about
			// 5.3 real seconds. Each call that finds all enemies dead schedules its own menu
			// opening.
			this.Invoke("showMenuVictory",4);
		}
		return allAreDead;
	}
	
	public void showMenuVictory(){
		this.menuVictory.SetActive(true);
		Time.timeScale = 1f;
	}
	
	public void showMenuFailed(){
		this.menuFailed.SetActive(true);
	}
	
	
	//-------------------------------------- Private Tools
	/**
	 * Move all childrens and the objecto it self to another layer
	 * @parameter Transform root
	 * 				root transform reference
	 * @parameter int layer 
	 * 				layer index
	 */
	public void moveToLayer(Transform root,int layer){
		// Recursion reaches every descendant, not only direct children, so the whole mech
		// hierarchy moves to the new layer.
		root.gameObject.layer = layer;
		foreach(Transform child in root){
			this.moveToLayer(child,layer);
		}
	}
	
	//-------------------------------------- Public methods
	/**
	 * Dispatch the "On Hit player mech" to player
	 */
	public void onHitPlayer(GameObject gameObjectPlayer, GameController.GunType gunType){
		GameController.sharedInstance().playerController.onHitMech(gunType);
	}
	
	/**
	 * Dispatch the "On Hit enemy mech" to enemy mech
	 * 
	 */
	public void onHitEnemy(GameObject gameObjectEnemy, GameController.GunType gunType){
		// The EnemyMech must sit on the collided object itself, because GetComponent does not
		// search parents.
		EnemyMech enemyMech = gameObjectEnemy.GetComponent<EnemyMech>();
		enemyMech.onHitMech(gunType);
	}

	//-------------------------------------------- buttons callbacks
	public void onButtonDoubleCliked(GameObject gameObjectEnem){
		GameController.sharedInstance().playerController.currentGunType = GameController.GunType.doubleMissile;
	}
	
	public void onButtonMissileCliked(){
		GameController.sharedInstance().playerController.currentGunType = GameController.GunType.missile;
	}
	
	public void onButtonShockerCliked(GameObject gameObjectEnem){
		GameController.sharedInstance().playerController.currentGunType = GameController.GunType.shocker;
	}
	
	public void onButtonSeekerCliked(GameObject gameObjectEnem){
		GameController.sharedInstance().playerController.currentGunType = GameController.GunType.seeker;
	}
	
	public void onButtonPauseCliked(){	
		this.menuPause.SetActive(true);
		this.previousTimeScale = Time.timeScale;
		// A zero scale halts movement scaled by deltaTime and pending Invoke timers until resume
		// restores the saved value.
		Time.timeScale	= 0;
		
		
		
	}
	public void onButtonMainMenuCliked(){		
		// The scale is reset first because the loading scene waits on an Invoke, which would never
		// fire while a pause has time frozen.
		Time.timeScale	= 1;
		LoadNextSceneController.openNextScene("MainMenu");		
	}
	
	public void onButtonResumeCliked(){		
		this.menuPause.SetActive(false);
		Time.timeScale	= this.previousTimeScale;
	}
	
	public void onButtonNextMatchCliked(){		
		Time.timeScale	= 1;
		LoadNextSceneController.openNextScene(this.nextMatch);		
	}
	
	public void onButtonTryAgainCliked(){						
		this.onButtonRestartCliked();
	}
	
	
	public void onButtonRestartCliked(){		
		Time.timeScale	= 1;
		LoadNextSceneController.openNextScene(Application.loadedLevelName);
		
	}
}
