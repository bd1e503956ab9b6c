using UnityEngine;

/// <summary>
/// Moves a mech to its target and tells the mech when it sets off and when it arrives.
/// </summary>
public class EnemyAI : AIPath {
	/**
	 * Mech that gets onGoingToTarget and onTargetReached
	 */
	public GameObject character;

	protected override void OnSetOff() {
		character.SendMessage("onGoingToTarget");
	}

	public override void OnTargetReached() {
		character.SendMessage("onTargetReached");
	}
}
