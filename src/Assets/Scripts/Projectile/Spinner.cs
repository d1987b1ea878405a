/*
 * Rotates the object by spinVector degrees per second, made frame-rate independent with
 * Time.deltaTime; the default turns -180 degrees per second about z.
 */
using System;
using UnityEngine;

[Serializable]
public class Spinner : MonoBehaviour
{
	public Vector3 spinVector = new Vector3(0, 0, -180);
	public virtual void Update()
	{
		Vector3 spinDistance = new Vector3(spinVector.x * Time.deltaTime, spinVector.y * Time.deltaTime, spinVector.z * Time.deltaTime);
		transform.Rotate(spinDistance);
	}
	public virtual void Main()
	{
	}
}
