/*
 * Holds global game state in one eagerly created instance: score, combo multiplier, player object,
 * music source, and time scaling for slow motion and pause. Other scripts reach it through
 * Singleton(), and the player-dependent calls need SetPlayerObject first. Slow motion and pause
 * both change Time.timeScale and Time.fixedDeltaTime, keeping the normal step in
 * originalFixedDeltaTime so it can be restored.
 */
using UnityEngine;

[System.Serializable]
public class GameManager
{
    private static GameManager instance = new GameManager();
    private int multiplierForHeal;
    private int multiplierForWepUpgrade;
    private int multiplier;
    private int score;
    private GameObject playerObject;
    private AudioSource musicSource;
    private float originalFixedDeltaTime;
    private bool isSlowMo;
    private bool isPaused;

    private GameManager()
    {

        this.multiplierForHeal = 4;
        this.multiplierForWepUpgrade = 5;
        this.multiplier = 1;

        // instance is still null while the static field is being initialized, so this log fires
        // only for a second construction.
        if (instance != null)
            Debug.Log("this a singleton class, use GameManager.Singleton() instead");
    }

    public static GameManager Singleton()
    {
        return instance;
    }

    //Methods
    //----------------------------

    public virtual void  SetPlayerObject(GameObject aPlayer)
    {
        playerObject = aPlayer;
    }

    public virtual void  SetMusicSource(AudioSource aAudioSource)
    {
        musicSource = aAudioSource;
    }

    public virtual void  SetMusicMute(bool aIsMuted)
    {
        if(musicSource)
            musicSource.mute = aIsMuted;
    }

    public virtual bool  IsMusicMuted()
    {
        return musicSource.mute;
    }

    public virtual bool  IsPaused()
	{
		return isPaused;
	}

    public virtual Vector3  PlayerPos()
    {
        if(!playerObject)
            return Vector3.zero;

        return playerObject.transform.position;
    }

    public virtual int  ScoreMultiplier()
    {
        return multiplier;
    }

    public virtual void  IncreaseScoreMultiplier()
    {
        multiplier++;
        (playerObject.GetComponent(typeof(PlayerMultiplierDisplay)) as PlayerMultiplierDisplay).DisplayMultiplier(multiplier);

        // Heals when the multiplier reaches 4, 8, 12 and so on; going from 3 to 4 heals one point.
        if(multiplier % multiplierForHeal == 0)
        {
            (playerObject.GetComponent(typeof(PlayerController)) as PlayerController).Heal(1);
        }
    }

    public virtual void  ComboBroken()
    {
        // Only a running combo is reset, so breaking at 1 shows no message.
        if(multiplier != 1)
        {
            multiplier = 1;
            (playerObject.GetComponent(typeof(PlayerMultiplierDisplay)) as PlayerMultiplierDisplay).DisplayComboBroken();
            (playerObject.GetComponent(typeof(PlayerMultiplierDisplay)) as PlayerMultiplierDisplay).DisplayMultiplier(multiplier);
        }
    }

    public virtual int  Score()
    {
        return score;
    }

    public virtual void  AddToScore( int aPoints )
    {
        // Negative points are rejected with a log and leave the score unchanged.
        if( aPoints < 0 )
        {
            Debug.Log("warning, tried to addd score < 0!" );
        }
        else
        {
            score += aPoints;
        }
    }

    public virtual void  ResetScore()
    {
        score = 0;
    }

    public virtual void  StartSlowMo()
    {
        if (isPaused) //already paused
            return;

        // Saves the normal step on first entry. When slow motion is already on, the step is
        // restored first, so repeated calls don't compound 0.1 × 0.1.
        if(!isSlowMo)
            originalFixedDeltaTime = Time.fixedDeltaTime;
        else
            Time.fixedDeltaTime = originalFixedDeltaTime;

        isSlowMo = true;
        // A step of 0.02 becomes 0.002, matching timeScale 0.1 so physics still steps as often per
        // real second.
        Time.fixedDeltaTime *= 0.1f;
        Time.timeScale = 0.1f;
    }

    public virtual void EndSlowMo()
    {
        if(!isSlowMo)
            return;

        isSlowMo = false;
        Time.fixedDeltaTime = originalFixedDeltaTime;
        Time.timeScale = 1.0f;
    }

	public virtual void  LoadLevelNamed( string aNextLevelName )
	{
		(playerObject.GetComponent(typeof(PlayerController)) as PlayerController).StartCoroutine( (playerObject.GetComponent(typeof(PlayerController)) as PlayerController).BeatLevel(aNextLevelName) );

	}
	
	public virtual void  WinGame()
	{
		(playerObject.GetComponent(typeof(PlayerController)) as PlayerController).StartCoroutine( (playerObject.GetComponent(typeof(PlayerController)) as PlayerController).WinGame() );
	}

    public virtual void  Pause()
    {
        // Pausing during slow motion ends it first and makes the player jump.
        if(isSlowMo)
        {
            EndSlowMo();
            (playerObject.GetComponent(typeof(PlayerController)) as PlayerController).Jump();
        }

		// After EndSlowMo this is the normal step, which Unpause restores.
		originalFixedDeltaTime = Time.fixedDeltaTime;

        isPaused = true;

		Time.fixedDeltaTime = 0;
        Time.timeScale = 0;
    }

    public virtual void  Unpause()
    {
        // Without a pause nothing was saved, so the current timing is left alone.
        if(!isPaused)
            return;
		
		// Restores the step saved in Pause and resumes normal speed.
		Time.fixedDeltaTime = originalFixedDeltaTime;
        Time.timeScale = 1;

        isPaused = false;
    }
}
