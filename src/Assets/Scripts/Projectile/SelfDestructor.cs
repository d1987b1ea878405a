/*
 * Destroys its game object once lifespanInSeconds has elapsed after Start, using a coroutine that
 * waits that long.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class SelfDestructor : MonoBehaviour
{
	public float lifespanInSeconds = 1;
	public virtual void Start()
	{
		StartCoroutine(DieAfterLifespan());
	}
	public virtual IEnumerator DieAfterLifespan()
	{
		yield return new WaitForSeconds(lifespanInSeconds);
		Destroy(gameObject);
	}
	public virtual void Main()
	{
	}
}
