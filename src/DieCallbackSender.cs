/*
 * Relays a death to another object by sending it a DieCallback message, which its components'
 * DieCallback methods receive.
 */
using UnityEngine;

[System.Serializable]
    public class DieCallbackSender : MonoBehaviour {
    public GameObject dieCallbackObject;
    
            public virtual void  Update()
            {
            }

            public virtual void  DieCallback()
            {
                dieCallbackObject.SendMessage("DieCallback");
            }
    }
