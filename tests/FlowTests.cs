/*
 * Checks the game's flow across screens. It covers the HUD and the game-over screen with the high
 * score, the kills that move level 1 to level 2 and that win level 2, and the pause menu's effect
 * on time and its buttons. Each test starts from Title or Level1 and reads the drawn lines from
 * Engine.screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class FlowTests
{
    /// <summary>
    /// Shoots each dangerous electron dead, and their two deaths meet either level's count. The
    /// plain electron is left alone.
    /// </summary>
    static void KillAllElectrons()
    {
        foreach (var electron in All("dangerous electron")) Shoot(electron);
    }

    [Fact]
    public void HudShowsHealthScoreAndMultiplierThenGameOverWithTheHighScore()
    {
        Title(highScore: 150);
        Play("key return", "wait 5");
        // The health label, four full pips, the score, then the jumps left.
        Assert.Equal(new[] { "[health]", "[full pip]", "[full pip]", "[full pip]", "[full pip]", "0", "jumps left: 3" }, Engine.screen.Take(7));
        Player.StartCoroutine(Player.HitByEnemy());
        Play("mouse 400 500", "press Jump", "release Jump");
        GameManager.Singleton().IncreaseScoreMultiplier();
        GameManager.Singleton().AddToScore(200);
        Play("wait 1");
        // One hit leaves one empty pip, and the multiplier appears once it rises above 1.
        Assert.Equal(new[] { "[full pip]", "[full pip]", "[full pip]", "[empty pip]", "200", "x2" }, Engine.screen.Skip(1).Take(6));
        Player.Die();
        Play("wait 1");
        // 200 beats the stored 150, so the game-over text names a new high score and PlayerPrefs
        // keeps it.
        Assert.Equal("game over\n\n200\nnew high score\n\npress enter", Engine.screen[0]);
        Assert.Equal(200, PlayerPrefs.GetInt("HighScore"));
        Play("key return", "wait 1");
        Assert.True(Shows("high score: 200"));
    }

    [Fact]
    public void EnoughKillsInLevel1LoadLevel2()
    {
        Level1();
        KillAllElectrons();
        Assert.True(Floats("loading next level..."));
        // The next level loads between 100 and 120 frames after the last kill.
        Play("wait 100");
        Assert.Equal("level 1", Application.loadedLevelName);
        Play("wait 20");
        Assert.Equal("level 2", Application.loadedLevelName);
    }

    [Fact]
    public void EnoughKillsInLevel2WinTheGame()
    {
        Level1();
        Application.LoadLevel("level 2");
        Play("wait 5");
        KillAllElectrons();
        Assert.True(Floats("You beat the game!"));
        // After 121 frames the win ends in the game-over screen, with the joy face still showing.
        Play("wait 121");
        Assert.Equal("joy face", Find("player").GetComponent<PlayerFaceTextures>().faceMaterial.mainTexture.name);
        Assert.StartsWith("game over", Engine.screen[0]);
        Play("key return", "wait 1");
        Assert.Equal("title", Application.loadedLevelName);
    }

    [Fact]
    public void PauseMenuStopsTimeAndItsButtonsWork()
    {
        Title(highScore: 10);
        // Pausing during a charged jump stops time completely.
        Play("key return", "wait 5", "mouse 400 500", "press Jump", "wait 10", "press Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, Player.JumpsLeft());
        Assert.Equal(new[] { "paused", "(unpause)", "(music: on)", "(restart)", "(exit game)" }, Engine.screen.Skip(6));
        var at = PlayerAt;
        // While paused, releasing Jump and waiting 30 frames leave the player where it was.
        Play("release Jump", "release Pause", "wait 30");
        Assert.Equal(at, PlayerAt);
        Play("click music: on", "wait 1");
        Assert.True(Find("player").GetComponent<AudioSource>().mute);
        Assert.True(Shows("(music: off)"));
        Play("click unpause");
        Assert.Equal(1, Time.timeScale);
        Play("press Jump", "release Jump");
        Assert.Equal(1, Player.JumpsLeft());
        // Press, release and press again toggle the pause on and back off.
        Play("press Pause", "release Pause", "press Pause");
        Assert.Equal(1, Time.timeScale);
        Play("release Pause", "press Pause", "click restart", "wait 1");
        Assert.Equal("title", Application.loadedLevelName);
        Play("key return", "wait 5");
        GameManager.Singleton().AddToScore(70);
        // Exiting saves the 70 points as the high score, since it beats the stored 10, and sets
        // Engine.quit.
        Play("release Pause", "press Pause", "click exit game");
        Assert.True(Engine.quit);
        Assert.Equal(70, PlayerPrefs.GetInt("HighScore"));
    }
}
