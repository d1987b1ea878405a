/*
 * Counts DieCallback calls and asks GameManager to load nextLevelName once the count reaches
 * deathsToLoadLevel, which is eight by default.
 */
using UnityEngine;

[System.Serializable]
public class LoadNextLevelAfterDieCallbacks : MonoBehaviour
{
    public string nextLevelName;
    public int deathsToLoadLevel;
    private int deathCount;

    public LoadNextLevelAfterDieCallbacks()
    {
        deathsToLoadLevel = 8;
    }

    public virtual void DieCallback()
    {
        deathCount++;
        // Because the test is >=, every call past the threshold requests the load again.
        if(deathCount >= deathsToLoadLevel)
        {
            GameManager.Singleton().LoadLevelNamed(nextLevelName);
        }
    }
}
