/*
 * Lowers the object's material alpha linearly over lifespanInSeconds, then destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class FadeMaterialAndDie : MonoBehaviour
{
    public float lifespanInSeconds;
    private float spawnTime;
    private float alphaFadePerSec;

    public FadeMaterialAndDie()
    {
        lifespanInSeconds = 1.0f;
    }

    public virtual void Start()
    {
        spawnTime = Time.time;
        // Example: an alpha of 0.8 over 2 seconds fades 0.4 per second. A lifespan of zero skips
        // the fade because Update destroys the object at once.
        alphaFadePerSec = gameObject.renderer.material.color.a / lifespanInSeconds;
    }

    public virtual void Update()
    {
        if(Time.time - spawnTime < lifespanInSeconds)
        {
            // Alpha falls in per-frame steps, so its final value depends on frame timing.
            float theAlpha = gameObject.renderer.material.color.a - (alphaFadePerSec * Time.deltaTime);
            Color theColor = gameObject.renderer.material.color;
            theColor.a = theAlpha;
            gameObject.renderer.material.color = theColor;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
