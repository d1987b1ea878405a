/*
 * Component with an empty per-frame Update, so it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class EndOfWorld : MonoBehaviour
{
    public void  Update()
    {
    }
}
