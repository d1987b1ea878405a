/*
 * Fires one volley after fireDelay: one projectile per firing point, all with the same velocity
 * aimed along the given direction in the XY plane.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class EnemyWeapon : MonoBehaviour
{
    public Transform[] firingPoints;
    public GameObject projectileObject;
    public float degreesBetweenProjectiles;
    public float projectileSpeed;
    public float fireDelay;

    public EnemyWeapon()
    {
        degreesBetweenProjectiles = 20.0f;
        projectileSpeed = 2.0f;
        fireDelay = 0.3f;
    }

    public void  Update()
    {
    }

    //aDir is direction to target, may not be normalized
    public IEnumerator  FireInDir( Vector3 aDir )
    {
        yield return new WaitForSeconds(fireDelay);

        float theZCoord = 0.0f;
        // The depth comes from the prefab's Projectile component, or stays 0 if the prefab has
        // none.
        Projectile theProjectileStats = projectileObject.GetComponent(typeof(Projectile)) as Projectile;
        if(theProjectileStats)
            theZCoord = theProjectileStats.defaultZCoord;

        Vector3 theFireVel = aDir;
        theFireVel.z = 0;
        // z is zeroed before normalizing, so speed is exactly projectileSpeed in the plane. aDir
        // (3, 4, 2) becomes (0.6, 0.8, 0) × 2 = (1.2, 1.6, 0).
        theFireVel = theFireVel.normalized * projectileSpeed;

        foreach( Transform _firingPoint in firingPoints )
        {
            GameObject theProjectile = Instantiate(projectileObject, _firingPoint.position, Quaternion.identity) as GameObject;
            // Resets to that depth so every projectile shares one z, whatever the firing point's
            // z.
            theProjectile.transform.position = new Vector3(theProjectile.transform.position.x, theProjectile.transform.position.y, theZCoord);
            theProjectile.rigidbody.velocity = theFireVel;
        }
        yield break;
    }
}
