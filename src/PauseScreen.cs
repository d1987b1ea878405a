/*
 * Toggles pause when the Pause button is pressed. While GameManager reports paused, it draws a
 * full-screen menu to unpause, toggle music, return to the title scene, or quit.
 */
using UnityEngine;

[System.Serializable]
public class PauseScreen : MonoBehaviour
{
    public GUISkin pauseSkin;

    public void  Update()
    {
        if(Input.GetButtonDown("Pause"))
        {
            if(GameManager.Singleton().IsPaused())
            {
                GameManager.Singleton().Unpause();
            }
            else
            {
                GameManager.Singleton().Pause();
            }
        }
    }

    public void  OnGUI()
    {
        if(!GameManager.Singleton().IsPaused())
            return;

        GUI.skin = pauseSkin;

        // The box fills the screen. Flexible spaces on all four sides of the vertical group below
        // center its buttons.
        GUI.Box(new Rect(0.0f, 0.0f, Screen.width, Screen.height), "paused");

        GUILayout.BeginArea(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();

        GUILayout.FlexibleSpace();

        if(GUILayout.Button("unpause"))
        {
            // After unpausing, it also tells the PlayerController on this same object to ignore
            // its next jump.
            GameManager.Singleton().Unpause();
            (GetComponent(typeof(PlayerController)) as PlayerController).IgnoreNextJump();
        }

        // The button label shows the current music state, and clicking it flips that state.
        if(GameManager.Singleton().IsMusicMuted())
        {
            if(GUILayout.Button("music: off"))
            {
                GameManager.Singleton().SetMusicMute(false);
            }
        }
        else
        {
            if(GUILayout.Button("music: on"))
            {
                GameManager.Singleton().SetMusicMute(true);
            }
        }

		if(GUILayout.Button("restart"))
        {
            // Clears the pause in GameManager before the title scene is loaded.
            GameManager.Singleton().Unpause();
            

            Application.LoadLevel("title");
        }
		
        if(GUILayout.Button("exit game"))
        {   
            // The score is saved as HighScore only if it beats the stored value. GetInt returns 0
            // when the key is missing, so on the first save any positive score is stored.
            int theHighScore = PlayerPrefs.GetInt("HighScore");
            int theScore = GameManager.Singleton().Score();
            if(theScore > theHighScore)
            {
                PlayerPrefs.SetInt("HighScore", theScore);
            }

            Application.Quit();
        }


        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();       
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
