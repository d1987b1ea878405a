/*
 * Draws a small box beside the mouse cursor with the player's remaining jumps, and draws nothing
 * while the game is paused.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerJumpDisplay : MonoBehaviour {

	
	
	public GUISkin jumpDispSkin;
	
	private PlayerController player;
	
	
	// Use this for initialization
	public virtual void Start (){
		player = this.GetComponent(typeof(PlayerController)) as PlayerController;
	}
	
	
	
	// Update is called once per frame
	public virtual void Update (){
		
	}
	
	public virtual void  OnGUI (){
		
		if (GameManager.Singleton().IsPaused()) return;
		
		GUI.skin = jumpDispSkin;
		
		var mousePos = Input.mousePosition;
		
		// Input.mousePosition counts y from the bottom while GUI rects count from the top, so y is
		// flipped; the box sits 20 px right of and 5 px below the cursor.
		GUILayout.BeginArea( new Rect(mousePos.x + 20, Screen.height - mousePos.y + 5, 90, 25) );
		
		
		
		GUILayout.Box("jumps left: " + player.JumpsLeft());
		
		GUILayout.EndArea();
		
		
	}
	
}
