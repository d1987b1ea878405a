/*
 * Counts death callbacks and tells the game manager to win the game once deathsToBeatGame is
 * reached.
 */
using System;
using UnityEngine;

[Serializable]
public class WinGameAfterDieCallbacks : MonoBehaviour
{
	public int deathsToBeatGame = 10;
	int deathCount;
	public virtual void DieCallback()
	{
		deathCount += 1;
		if (deathCount >= deathsToBeatGame) {
			GameManager.Singleton().WinGame();
		}
	}
	public virtual void Main()
	{
	}
}
