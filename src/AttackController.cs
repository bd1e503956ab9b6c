/*
 * Receives the pressed Button as the sender, reads that enemy's targetPoint and hands it to the
 * controller found on the "Player" object in Start.
 */
using UnityEngine;

public class AttackController : MonoBehaviour {

	private PlayerController playerController;

	// Use this for initialization
	void Start () {
		this.playerController = GameObject.Find("Player").GetComponent<PlayerController>();
	}
		
	//------------------------------------------ Controll
	
	public void onTouchEnemy(Object touchedObject){
		Button enemyButton = (Button) touchedObject;
		// The target changes only while the player mech is not hit, dying or inactive.
		if(playerController.mechStatus != GameController.MechStatus.hit 
		&& playerController.mechStatus != GameController.MechStatus.die 
		&& playerController.mechStatus != GameController.MechStatus.inative
		){
			EnemyMech enemyMech = enemyButton.gameObject.GetComponent<EnemyMech>();
			this.playerController.setTarget (enemyMech.targetPoint);
		}
	}
}
