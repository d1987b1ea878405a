/*
 * Puts the material in render queue 3000 + drawOrder, so higher values draw later among
 * transparent objects.
 */
using System;
using UnityEngine;

[Serializable]
public class TransparencyDrawOrder : MonoBehaviour
{
	public int drawOrder = 1;
	public virtual void Start()
	{
		gameObject.renderer.material.renderQueue = (3000 + drawOrder);
	}
	public virtual void Main()
	{
	}
}
