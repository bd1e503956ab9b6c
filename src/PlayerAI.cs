using UnityEngine;

/// <summary>
/// Walks the player mech to the tapped target point; it tells the mech when it sets off and
/// arrives, as EnemyAI does.
/// </summary>
public class PlayerAI : EnemyAI {
}
