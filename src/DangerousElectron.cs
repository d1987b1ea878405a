/*
 * Enemy that patrols its wander points, turns toward the player and fires at them when within
 * fireRadius, and loses health to player contact and projectiles. Update first ends the spawn
 * grace period, fires at most once per secsBetweenShots, then on its first pass picks the nearest
 * wander point and on later frames moves toward the current one, cycling through the array in
 * order. It then eases rotation toward lookDir. When health reaches zero, Die spawns the death
 * object, awards multiplied score, notifies any DieCallbackSender and destroys the object.
 */
using UnityEngine;

[RequireComponent( typeof( CharColors ) )]
[RequireComponent( typeof( ElectronAnimations ) )]
[System.Serializable]
public class DangerousElectron : Electron
{
    /// <summary>
    /// Start flattens these points to z = 0, so distances and movement stay in the play plane.
    /// </summary>
    public Transform[] wanderPoints;
    public float fireRadius;
    public float health;
    public float minWanderPointDist;
    public float moveSpeed;
    public Vector3 lookDir;
    public float secsBetweenShots;
    /// <summary>
    /// Starting at -5 means the cooldown check passes from the very first frame.
    /// </summary>
    private float lastShotTime;

    private Transform targetWanderPoint;
    /// <summary>
    /// Position of targetWanderPoint in wanderPoints, which PickNewWanderPoint advances from.
    /// </summary>
    private int targetWanderPointIndex;
    private ElectronAnimations electronAnimations;
    private CharColors electronColor;
    private EnemyWeapon weapon;

    public DangerousElectron()
    {
        fireRadius = 5.0f;
        health = 20;
        minWanderPointDist = 0.1f;
        moveSpeed = 0.1f;
        secsBetweenShots = 1.0f; //how fast to fire
        lastShotTime = -5.0f;
    }

    public override void Start()
    {
        pointDisplay = GetComponent( typeof( TextSpawner ) ) as TextSpawner;

        spawnTime = Time.time;
        // An ignoreHitsTime of zero makes the electron hittable at once. Otherwise hits are
        // ignored until Update sees that many seconds pass since spawnTime.
        if (ignoreHitsTime == 0)
        {
            isIgnoringHits = false;
        }
        else
        {
            isIgnoringHits = true;
        }

        foreach( Transform _transf in wanderPoints ) {
            _transf.position = new Vector3( _transf.position.x, _transf.position.y, 0 );
        }
        electronAnimations = GetComponent( typeof( ElectronAnimations ) ) as ElectronAnimations;
        electronColor = GetComponent( typeof( CharColors ) ) as CharColors;
        weapon = GetComponent( typeof( EnemyWeapon ) ) as EnemyWeapon;
    }
    
    public override void  Update()
    {
        if(isIgnoringHits)
        {
            if(Time.time - spawnTime > ignoreHitsTime)
            {
                isIgnoringHits = false;
            }
        }

        //look at player if possible
        if( Vector3.Distance( transform.position, GameManager.Singleton().PlayerPos() ) < fireRadius ) {
            Vector3 vecToPlayer = GameManager.Singleton().PlayerPos() - transform.position;
			
            // FireInDir waits fireDelay before spawning, so the shot leaves after the fire
            // animation has begun. The coroutine runs on the weapon component.
            if ( Time.time - lastShotTime > secsBetweenShots ) {
                    	
				weapon.StartCoroutine( weapon.FireInDir( vecToPlayer ) );
				electronAnimations.FadeInAnim( electronAnimations.fireAnimName, 0.1f );
				lastShotTime = Time.time;
            }
			
			lookDir = vecToPlayer.normalized;
			// A z of -0.5 tilts the facing out of the screen, the same tilt PickNewWanderPoint
			// uses.
			lookDir.z = -0.5f;
                
        }

		#region wander
		
        if( wanderPoints.Length > 0 ) {

            //find wander points
            if( ! targetWanderPoint ) {


                // Linear scan for the nearest wander point. Only a strictly smaller distance
                // replaces the current best, so ties keep the earlier index.
                Transform closestWanderPoint = null;
				
                float closestPointDist = 0;
                int closestPointIndex = 0;
                int theCurIndex = 0;

                foreach( Transform _transf in wanderPoints ) {

                    if( closestWanderPoint ) {
                        if( closestPointDist > Vector3.Distance( transform.position, _transf.position ) ) {
                            closestWanderPoint = _transf;
                            closestPointDist = Vector3.Distance( transform.position, closestWanderPoint.position );
                            closestPointIndex = theCurIndex;
                        }
                    } else {
                        closestWanderPoint = _transf;
                        closestPointDist = Vector3.Distance( transform.position, closestWanderPoint.position );
                        closestPointIndex = theCurIndex;
                    }

                    theCurIndex++;
                }

                targetWanderPoint = closestWanderPoint;
                targetWanderPointIndex = closestPointIndex;
				
				// set the initial z-axis rotation
                if( targetWanderPoint.position.x >= transform.position.x )
                	lookDir = new Vector3( 1.0f, 0.0f, -1 );
                else
	                lookDir = new Vector3( -1, 0.0f, -1 );
				
            }
            //move to wander points
            else {

                //new destination
                if( Vector3.Distance( transform.position, targetWanderPoint.position ) < minWanderPointDist ) {
                    // Once within minWanderPointDist, the target switches and the electron doesn't
                    // move this frame.
                    PickNewWanderPoint();
                }
                else {
                    Vector3 moveDir = targetWanderPoint.position - transform.position;
                    moveDir = moveDir.normalized * moveSpeed;
                    // moveSpeed is in units per second. At 0.1 and 60 fps the step is about 0.0017
                    // units per frame.
                    moveDir *= Time.deltaTime;
						
                    transform.position += moveDir;
                }

            }
        }
		#endregion
		
        // Skipped for a zero vector, which LookRotation can't turn into a rotation.
        if(lookDir != Vector3.zero )
        {
            // A Slerp factor of deltaTime × 5 eases toward the target instead of snapping to it.
            transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(lookDir), Time.deltaTime * 5 );
        }
    }

	#region wander
	
    public virtual void  PickNewWanderPoint()
    {
        if(wanderPoints.Length > 0)
        {
            // After the last index it wraps back to 0, so the points are visited in array order as
            // a loop.
            if(targetWanderPointIndex >= wanderPoints.Length - 1)
            {
                targetWanderPointIndex = 0;
                targetWanderPoint = wanderPoints[ 0 ];
            }
            else
            {
                targetWanderPointIndex++;
                targetWanderPoint = wanderPoints[targetWanderPointIndex];
            }
        }
		
        // Correct the z-axis orientation (always pointing out of screen).
        if( targetWanderPoint.position.x >= transform.position.x )
            lookDir = new Vector3( 1.0f, 0.0f, -0.5f );
        else
            lookDir = new Vector3( -1.0f, 0.0f, -0.5f );
}
	#endregion
    
    //player actions
    public override void  CollidedWithPlayer( PlayerController aPlayer )
    {
        // Hits during the spawn grace period are ignored completely.
        if(isIgnoringHits)
            return;

        // Base handling runs even when the electron is already dead.
        CollidedWithPlayerBase( aPlayer );

        //don't die if already dead
        if( health <= 0 )
            return;

        // Contact costs a fixed 5 health, so the default 20 survives three contacts and dies on
        // the fourth.
        health -=  5;

        if( health <= 0 ) {
            Die();
        } else {
            StartCoroutine_Auto( FlashDamageColor() );
        }
    }

    public override void  CollidedWithEnemyProjectile(Projectile aProjectile )
    {
        if(isIgnoringHits)
            return;

        CollidedWithEnemyProjectileBase(aProjectile);

        // Team 1 projectiles still reach the base handler but deal no damage here.
        if(aProjectile.team == 1)
            return;

        //don't die if already dead
        if( health <= 0 )
            return;

        health -= aProjectile.damage;

        if(health <= 0)
        {
            Die();
        }
        else
        {
            StartCoroutine_Auto( FlashDamageColor() );
        }
    }

    //efx
    public virtual System.Collections.IEnumerator FlashDamageColor()
    {
        electronColor.SetColor( electronColor.damageColor );

        yield return new WaitForSeconds(0.5f);
        
        // Checked again after the wait because the object may have been destroyed meanwhile.
        if (electronColor)
            electronColor.SetColor( electronColor.defaultColor );
    }

    public override void  Die()
    {
        GameObject theDeathSpawnObject;

        if(deathSpawnObject)
        {
            theDeathSpawnObject = Instantiate(deathSpawnObject, transform.position, transform.rotation) as GameObject;
            theDeathSpawnObject.transform.rotation = transform.rotation;           
        }

        // With points 100 and multiplier 3, this shows "+300" and adds 300 to the score.
        int theAddScore = points * GameManager.Singleton().ScoreMultiplier();
        pointDisplay.DisplayText("+" + theAddScore.ToString());
        GameManager.Singleton().AddToScore(theAddScore);

        DieCallbackSender theDieCallback = GetComponent(typeof(DieCallbackSender)) as DieCallbackSender;
        if(theDieCallback)
        {
            theDieCallback.DieCallback();
        }

        // Destroyed last, so the score display and callback run while the object still exists.
        Destroy(gameObject);
    }
}
