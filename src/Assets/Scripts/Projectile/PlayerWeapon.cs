/*
 * Fires a projectile from firingTransform toward a target point. Shots are limited to one per
 * secsBetweenFiring seconds. Each shot that fires switches the player's face to the joy face for
 * half a second, then restores the default face.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class PlayerWeapon : MonoBehaviour
{
	public Transform firingTransform;
	public GameObject mainProjectile;
	public float mainProjectileSpeed = 10;
	float secsBetweenFiring = 0.2f;
	/// <summary>
	/// Starting at -5 lets the first shot pass the cooldown check at once, since Time.time - (-5) ≥
	/// 0.2.
	/// </summary>
	float lastFireTime = -5;
	PlayerFaceTextures playerFace;
	public virtual void Start()
	{
		playerFace = (PlayerFaceTextures)GetComponent(typeof(PlayerFaceTextures));
	}
	public virtual void Update()
	{
	}
	private IEnumerator FireInDir(Vector3 aDir)
	{
		if (Time.time - lastFireTime >= secsBetweenFiring) {
			lastFireTime = Time.time;
			// The rotation turns the prefab so its local right axis points along aDir.
			GameObject theMainProjectile = (GameObject)Instantiate(mainProjectile, firingTransform.position, Quaternion.FromToRotation(Vector3.right, aDir));
			theMainProjectile.rigidbody.velocity = aDir * mainProjectileSpeed;
			playerFace.SetFace(playerFace.joyFace);
			// This wait suspends only the coroutine, so firing is not blocked while the joy face
			// shows.
			yield return new WaitForSeconds(0.5f);
			playerFace.SetFace(playerFace.defaultFace);
		}
	}
	public virtual void FireAtPoint(Vector3 aPoint)
	{
		Vector3 aDir = aPoint - firingTransform.position;
		aDir = aDir.normalized;
		StartCoroutine(FireInDir(aDir));
	}
	public virtual void Main()
	{
	}
}
