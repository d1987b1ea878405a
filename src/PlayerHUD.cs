/*
 * Draws the player's GUI each frame from PlayerController and GameManager state. While the player
 * lives, it shows health pips, the score and any multiplier above 1. Once the player is dead, it
 * shows a game-over box and stores a new high score in PlayerPrefs.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerHUD : MonoBehaviour {

	public Texture healthLabelGraphic;
	public Texture fullHealthPipGraphic;
	public Texture emptyHealthPipGraphic;
	
	public GUISkin scoreSkin;
	public GUISkin gameOverSkin;
	
	private PlayerController player;
	
		// Use this for initialization
	
	public virtual void Start (){
		player = GetComponent(typeof(PlayerController)) as PlayerController;
	}
	
	public virtual void  OnGUI (){
		if (!player.IsDead()){
			
			GUI.skin = scoreSkin;

			GUILayout.BeginHorizontal();
			GUILayout.Box(healthLabelGraphic, GUIStyle.none);
			for (var i = 0; i < player.MaxHealth(); i++){
				// Pip i is full when i < current health, so with 3 of 5 health pips 0 to 2 are
				// full and 3 to 4 are empty.
				if (i <= player.CurrentHealth() - 1)
					GUILayout.Box(fullHealthPipGraphic, GUIStyle.none);
				else
					GUILayout.Box(emptyHealthPipGraphic, GUIStyle.none);
			}
			GUILayout.EndHorizontal();
		

			GUI.Box( new Rect(0, 0, Screen.width, Screen.height), GameManager.Singleton().Score().ToString());
			var multiplier = GameManager.Singleton().ScoreMultiplier();
			if (multiplier > 1){
				GUI.Box( new Rect(0, 50, Screen.width, Screen.height - 50), "x" + multiplier);
			}
		} else {
            
            GUI.skin = gameOverSkin;
            
            int highScore = PlayerPrefs.GetInt("HighScore");
            int score = GameManager.Singleton().Score();
            string scoreString = score.ToString();
            
            if(score > highScore)
                PlayerPrefs.SetInt("HighScore",score);
            
            // OnGUI runs every frame, so after the first game-over frame the stored high score
            // already equals this score; >= keeps the label showing then, and it also shows on a
            // tie with an older record.
            if(score >= highScore)
                scoreString += "\nnew high score";
            
			GUI.Box( new Rect(0, 0, Screen.width, Screen.height), "game over\n\n" 
                     + scoreString + "\n\npress enter");
		}
	}
}
