/*
 * Spawns feedback prefabs above this object: a multiplier label, raised by multiplierYOffset, or a
 * combo-broken object, raised by comboBreakYOffset.
 */
using UnityEngine;

public class PlayerMultiplierDisplay : MonoBehaviour {

	public GameObject comboBrokenObject;
	public GameObject multiplierObject;
	
	public float multiplierYOffset = .7f;
	public float comboBreakYOffset = .3f;
	
	public virtual void DisplayMultiplier ( int aMultiplier  ){
		
		var displayPos = transform.position;
		displayPos.y += multiplierYOffset;
		
		// The prefab needs a TextMesh, because its text is set right after spawning; a multiplier
		// of 3 shows "x3".
		GameObject theMultiplierObject = (GameObject)Instantiate(multiplierObject, displayPos, Quaternion.identity);
		(theMultiplierObject.GetComponent(typeof(TextMesh)) as TextMesh).text = "x" + aMultiplier;
	}
	
	public virtual void DisplayComboBroken (){
		var displayPos = transform.position;
		displayPos.y += comboBreakYOffset;
		Instantiate(comboBrokenObject, displayPos, Quaternion.identity);
	}
	
}
