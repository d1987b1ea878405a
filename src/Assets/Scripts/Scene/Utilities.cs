/*
 * Provides a static helper that rotates a vector's x and y in the plane, leaving z unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class Utilities : MonoBehaviour
{
	public Utilities()
	{
	}
	/// <summary>
	/// aAngle is in radians; for example, (1,0,z) rotated by pi/2 gives about (0,1,z).
	/// </summary>
	public static Vector3 VectorRotatedByAngle(Vector3 aVector, float aAngle)
	{
		float origX = aVector.x;
		float origY = aVector.y;
		Vector3 newVector = aVector;
		newVector.x = origX * Mathf.Cos(aAngle) - origY * Mathf.Sin(aAngle);
		newVector.y = origX * Mathf.Sin(aAngle) + origY * Mathf.Cos(aAngle);
		return newVector;
	}
	public virtual void Main()
	{
	}
}
