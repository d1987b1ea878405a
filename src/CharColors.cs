/*
 * Keeps a group of objects the same color. SetColor writes one color to every listed object's
 * material, and Start records the starting color.
 */
using UnityEngine;

[System.Serializable]
public class CharColors : MonoBehaviour {


    public GameObject[] charObjects;
    public Color defaultColor;
    public Color damageColor;
    public Color deadColor;

    public CharColors()
    {
        damageColor = Color.red;
        deadColor = Color.white;
    }

    public void Start ()
    {
        // The default is read only from the first object, so an empty array throws here.
        defaultColor = charObjects[0].renderer.material.color;
    }

    public void SetColor(Color aColor)
    {
        foreach(GameObject theObj  in charObjects)
        {
            theObj.renderer.material.color = aColor;
        }
    }
}
