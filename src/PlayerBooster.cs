/*
 * Gives a player a one-shot boost: a higher score multiplier, an extra jump and the boostVel
 * velocity. Start fires it for players already inside the sphere when it spawns, and contact fires
 * it otherwise.
 */
using UnityEngine;

[RequireComponent (typeof(SphereCollider))]
public class PlayerBooster : MonoBehaviour {
	public Vector3 boostVel = new Vector3(0,10,0);
	private bool didFire = false;
	private float colliderRadius = 1;
	
	public virtual void Start (){
		// The radius comes from the required SphereCollider, so the spawn check matches the
		// collider's size.
		colliderRadius = (GetComponent(typeof(SphereCollider)) as SphereCollider).radius;
		Collider[] colliders = Physics.OverlapSphere(transform.position, colliderRadius);
		foreach (Collider aCollider in colliders){
			var playerController = aCollider.GetComponent(typeof(PlayerController)) as PlayerController;
			if (playerController){
				GameManager.Singleton().IncreaseScoreMultiplier();
				playerController.AddJump();
				playerController.BoostWithVel(boostVel);
				didFire = true;
			} 
		}
	}
	
	public virtual void Update (){
	}
	
	public virtual void OnCollisionEnter ( Collision aCollision  ){
		var playerController = (PlayerController) aCollision.collider.GetComponent(typeof(PlayerController));
		// didFire, which Start can also set, stops a later contact from boosting again.
		if (playerController && !didFire){
			GameManager.Singleton().IncreaseScoreMultiplier();
			playerController.AddJump();
			playerController.BoostWithVel(boostVel);
			didFire = true;
		}
	}
	
}
