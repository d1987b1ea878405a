/*
 * Checks the title screen: what it draws and when it shows the high score, Return starting a fresh
 * game, and the help pages with Escape.
 */
using UnityEngine;
using Xunit;
using static Game;

public class TitleTests
{
    [Fact]
    public void TitleShowsArtCreditsVersionAndHighScoreAboveZero()
    {
        Title();
        // The title art is drawn first, along with credits and the version; a high score of 0 is
        // not shown.
        Assert.Equal("[title]", Engine.screen[0]);
        Assert.Contains(Engine.screen, s => s.StartsWith("game and art:"));
        Assert.True(Shows("v1.0"));
        Assert.DoesNotContain(Engine.screen, s => s.StartsWith("high score"));

        Title(highScore: 250);
        Assert.True(Shows("high score: 250"));
    }

    [Fact]
    public void ReturnStartsANewGameInLevel1()
    {
        Title();
        // The score and slow motion set here must not outlive the new game: Return resets the
        // score, the time scale and the pause.
        GameManager.Singleton().AddToScore(40);
        GameManager.Singleton().StartSlowMo();
        Play("key return", "wait 1");
        Assert.Equal("level 1", Application.loadedLevelName);
        Assert.NotNull(Find("player"));
        Assert.Equal(0, GameManager.Singleton().Score());
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.Singleton().IsPaused());
    }

    [Fact]
    public void HelpPagesTurnWithReturnAndEscapeGoesBackOrQuits()
    {
        Title();
        Play("key h");
        // Each help page replaces the title. Return turns the page, and Return on the last page
        // goes back.
        Assert.Equal(new[] { "[help1]" }, Engine.screen);
        Play("key return");
        Assert.Equal(new[] { "[help2]" }, Engine.screen);
        Play("key return", "wait 1");
        Assert.True(Shows("[title]"));
        // Escape on a help page goes back to the title, and Escape on the title quits.
        Play("key h", "key escape");
        Assert.True(Shows("[title]"));
        Assert.False(Engine.quit);
        Play("key escape");
        Assert.True(Engine.quit);
    }
}
