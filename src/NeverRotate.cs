using UnityEngine;

[System.Serializable]
public class NeverRotate : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		this.transform.rotation = Quaternion.identity;
	}
}
