/*
 * Enemy that reacts to hits from the player and from projectiles, and awards score when it dies.
 * For ignoreHitsTime seconds after Start, the guarded collision handlers return early. After that,
 * a player hit spawns a throttled effect and then calls Die, while a projectile from team 0 only
 * spawns a throttled effect. Die spawns its death object, shows and adds points times the
 * GameManager multiplier, and destroys the object. The virtual Base methods hold the effect logic
 * without the hit guard.
 */
using UnityEngine;

[RequireComponent( typeof( TextSpawner ) )]
[System.Serializable]
public class Electron : MonoBehaviour
{

    public GameObject projectileCollObject;
    public GameObject playerCollObject;
    public GameObject deathSpawnObject;

    public int points;
    public float projectileCollSpawnGap;
    public float playerCollSpawnGap;
    public float ignoreHitsTime;
    private float lastProjectileCollSpawnTime;
    private float lastPlayerCollSpawnTime;
    protected float spawnTime;
    protected bool isIgnoringHits;

    protected TextSpawner pointDisplay;

    public Electron()
    {
        points = 100;
        projectileCollSpawnGap = 1.0f;
        playerCollSpawnGap = 1.0f;
        // With the default gap of 1, Time.time + 5 > 1 already holds, so the first effect spawns
        // at once.
        lastProjectileCollSpawnTime = -5.0f;
        lastPlayerCollSpawnTime = -5.0f;
        isIgnoringHits = true;
    }

    public virtual void  Start()
    {
        pointDisplay = GetComponent(typeof(TextSpawner)) as TextSpawner;

        spawnTime = Time.time;
        // An ignore time of zero turns the grace period off, so hits count from the start.
        if(ignoreHitsTime == 0)
        {
            isIgnoringHits = false;
        }
        else
        {
            isIgnoringHits = true;
        }
    }

    public virtual void  Update()
    {
        if(isIgnoringHits)
        {
            // Example: spawned at 3.0 with ignoreHitsTime 0.5, hits count from the first Update
            // after 3.5.
            if(Time.time - spawnTime > ignoreHitsTime)
            {
                isIgnoringHits = false;
            }
        }
    }

    public virtual void  CollidedWithPlayerBase(PlayerController aPlayer)
    {
        //create player collision spawn object
        if(playerCollObject)
        {
            if(Time.time - lastPlayerCollSpawnTime > playerCollSpawnGap)
            {
                lastPlayerCollSpawnTime = Time.time;
                Instantiate(playerCollObject, transform.position, Quaternion.identity);
            }

        }
    }

    public virtual void  CollidedWithPlayer(PlayerController aPlayer)
    {
        if(isIgnoringHits)
            return;

        CollidedWithPlayerBase(aPlayer);

        Die();
    }


    public virtual void  CollidedWithEnemyProjectileBase(Projectile aProjectile)
    {
        if(aProjectile != null)
        {
            // Only projectiles on team 0 produce the effect; all others are dropped here.
            if (aProjectile.team != 0)
                return;

            //create projectile collision spawn object
            if(projectileCollObject)
            {
                if(Time.time - lastProjectileCollSpawnTime > projectileCollSpawnGap)
                {
                    lastProjectileCollSpawnTime = Time.time;
                    Instantiate(projectileCollObject, transform.position, Quaternion.identity);
                }
            }
        }
    }

    public virtual void  CollidedWithEnemyProjectile(Projectile aProjectile)
    {
        if(isIgnoringHits)
            return;

        CollidedWithEnemyProjectileBase(aProjectile);
    }


    public virtual void Die()
    {
        if(deathSpawnObject)
            Instantiate(deathSpawnObject, transform.position, Quaternion.identity);

        // Example: 100 points with a multiplier of 3 shows "+300" and adds 300 to the score.
        int theAddScore = points * GameManager.Singleton().ScoreMultiplier();
        pointDisplay.DisplayText("+" + theAddScore.ToString()) ;
        GameManager.Singleton().AddToScore(theAddScore);

        Destroy(gameObject);
    }
}
