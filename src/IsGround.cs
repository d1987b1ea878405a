using UnityEngine;

[System.Serializable]
public class IsGround : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
    }
}
