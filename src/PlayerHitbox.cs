/*
 * Passes enemy hits to the assigned PlayerController by starting its HitByEnemy coroutine on that
 * player, so player must be set by SetPlayer or the inspector first.
 */
using UnityEngine;

public class PlayerHitbox : MonoBehaviour {

	public Vector3 localOffset = new Vector3(0, 1, -1);

	public PlayerController player;

	public virtual void Update (){
	
	}
	
	public virtual void SetPlayer ( PlayerController aPlayer  ){
		player = aPlayer;
	}
	
	public virtual void HitByEnemy (){
		player.StartCoroutine(player.HitByEnemy());
	}
	
}
