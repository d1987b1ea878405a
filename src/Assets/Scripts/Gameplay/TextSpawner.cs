/*
 * Spawns a copy of a text-mesh prefab above this object, sets its text, and returns the copy to
 * the caller.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TextSpawner : MonoBehaviour
{
    public GameObject textMeshObject;
    public float yOffset;

    public TextSpawner()
    {
    }

    public virtual GameObject DisplayText(string aString)
    {
        Vector3 position = transform.position;
        // Raises only the spawn height; for example, with the object at y=2 and yOffset 1.5, the
        // text appears at y=3.5.
        position.y = position.y + yOffset;
        GameObject textObject =
            (GameObject)
            UnityEngine.Object.Instantiate(textMeshObject, position, Quaternion.identity);
        // The prefab must carry a TextMesh component, because the text is set on it.
        TextMesh textMesh = (TextMesh)textObject.GetComponent(typeof(TextMesh));
        textMesh.text = aString;
        return textObject;
    }

    public virtual void Main()
    {
    }
}
