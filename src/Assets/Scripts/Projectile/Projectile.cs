/*
 * Resolves a projectile's trigger contacts: it skips its source, same-team targets, the player
 * controller and other triggers, notifies an enemy or player hitbox, then spawns hit effects and
 * may destroy itself.
 */
using System;
using UnityEngine;

[Serializable]
public class Projectile : MonoBehaviour
{
	public int team;
	public float damage = 5;
	public float defaultZCoord = 0.2f;
	public GameObject hitEffects;
	public GameObject sourceObject;
	public bool diesOnHit = true;
	public virtual void FixedUpdate()
	{
	}
	private void Hit()
	{
		if (hitEffects) {
			Instantiate(hitEffects, transform.position, Quaternion.identity);
		}
		if (diesOnHit) {
			Destroy(gameObject);
		}
	}
	public virtual void OnTriggerEnter(Collider aCollider)
	{
		if (aCollider.gameObject == sourceObject) {
			return;
		}
		DangerousElectron enemy = (DangerousElectron)aCollider.GetComponent(typeof(DangerousElectron));
		if (enemy) {
			// Team 1 passes through enemies and team 0 through the player hitbox, so each team
			// only hurts the other side.
			if (team == 1) {
				return;
			}
			enemy.CollidedWithEnemyProjectile(this);
		} else {
			if ((PlayerController)aCollider.gameObject.GetComponent(typeof(PlayerController))) {
				return;
			}
			PlayerHitbox player = (PlayerHitbox)aCollider.gameObject.GetComponent(typeof(PlayerHitbox));
			if (player) {
				if (team == 0) {
					return;
				}
				player.HitByEnemy();
			} else {
				if (aCollider.isTrigger) {
					return;
				}
			}
		}
		Hit();
	}
	public virtual void Main()
	{
	}
}
