/*
 * While active, spawns a copy of trailDotObject at the object's position plus dotOffset whenever
 * more than timeBetweenDots seconds have passed.
 */
using UnityEngine;

[System.Serializable]
public class DottedTrail : MonoBehaviour
{
    public bool isActive;
    public float timeBetweenDots;
    public GameObject trailDotObject;
    public Vector3 dotOffset;

    private float lastDot;

    public DottedTrail()
    {
        timeBetweenDots = 0.1f;
        dotOffset = new Vector3(0.0f, 0.5f, 0.0f);
    }

    void Update()
    {
        if(!isActive)
            return;

        // lastDot starts at zero, so the first dot appears once game time passes the gap.
        if(Time.time - lastDot > timeBetweenDots)
        {
            lastDot = Time.time;
            Instantiate(trailDotObject, (this.gameObject.transform.position + dotOffset), Quaternion.identity);
        }
    }
}
