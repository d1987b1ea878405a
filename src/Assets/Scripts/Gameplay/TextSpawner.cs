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
        position.y = position.y + yOffset;
        GameObject gameObject =
            (GameObject)
            UnityEngine.Object.Instantiate(textMeshObject, position, Quaternion.identity);
        TextMesh component = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
        component.text = aString;
        return gameObject;
    }

    public virtual void Main()
    {
    }
}
