/*
 * Plays level 1 through the Game helpers and checks the fighting. It covers the player's shots and
 * their rate, how dangerous electrons wander, aim and fire, how kills score and drop boosters, and
 * how enemy shots hurt and then kill the player. Each test starts with Level1, a new game from the
 * title, because the game's state is shared across tests. Time moves only through "wait N"
 * commands, so the counts below are frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class FightTests
{
    /// <summary>
    /// The texture the player's face shows now, named as in the scene builder.
    /// </summary>
    static Texture Face => Find("player").GetComponent<PlayerFaceTextures>().faceMaterial.mainTexture;
    /// <summary>
    /// Of the two dangerous electrons, the one that started at x -5.
    /// </summary>
    static DangerousElectron Left => All("dangerous electron").Select(o => o.GetComponent<DangerousElectron>()).First(e => e.transform.position.x < 0);

    [Fact]
    public void FireShootsASpinningShotTowardTheMouseAtMostEachFifthOfASecond()
    {
        Level1();
        Play("mouse 700 300", "press Fire", "release Fire", "press Fire");
        var shot = Assert.Single(All("shot"));
        Assert.Equal("joy face", Face.name);
        var rotation = shot.transform.rotation;
        Play("release Fire", "wait 10");
        Assert.True(shot.transform.position.x > PlayerAt.x + 1);
        Assert.NotEqual(rotation, shot.transform.rotation);
        Assert.Equal(4, Player.CurrentHealth());
        Play("wait 30");
        Assert.Equal("face", Face.name);
        Play("wait 80");
        // A destroyed object converts to false, so this checks that the shot is gone.
        Assert.False(shot);
        Assert.Empty(All("hit"));
        Play("mouse 400 0", "press Fire", "release Fire", "wait 10");
        Assert.Empty(All("shot"));
        Assert.NotEmpty(All("hit"));
    }

    [Fact]
    public void ElectronsWanderTurnToThePlayerAndShootWithinTheirRadius()
    {
        Level1();
        var electron = Left;
        Play("wait 60");
        // Within 60 frames the electron drifts from x -5 toward its second wander point at -6.
        Assert.True(electron.transform.position.x < -5.05f);
        Assert.Empty(All("shot"));
        // Walking left for 60 frames takes the player about 3 units left, below and to the right
        // of the electron. Its look direction turns right and down, and one volley gives one shot
        // per firing point.
        Play("axis Horizontal -1", "wait 60", "axis Horizontal 0", "wait 20");
        Assert.True(electron.lookDir.x > 0 && electron.lookDir.y < 0);
        Assert.Equal("fire", Find("dangerous electron model").GetComponent<Animation>().playing);
        Assert.All(All("shot"), s => Assert.Equal(1, s.GetComponent<Projectile>().team));
        Assert.Equal(3, All("shot").Length);
        // Its shots leave its own health at the starting 20.
        Assert.Equal(20, electron.health);
    }

    [Fact]
    public void ShotElectronsFlashAndDieForPointsTimesTheMultiplier()
    {
        Level1();
        var electron = Left;
        var color = electron.GetComponent<CharColors>();
        Aim(electron.transform.position);
        Play("press Fire", "release Fire", "wait 40");
        // One player shot takes the electron from 20 down to 15.
        Assert.Equal(15, electron.health);
        Assert.Equal(color.damageColor, Find("dangerous electron model").GetComponent<Renderer>().material.color);
        Play("wait 30");
        Assert.Equal(color.defaultColor, Find("dangerous electron model").GetComponent<Renderer>().material.color);
        var at = electron.transform.position;
        Shoot(electron.gameObject);
        // 100 points at the starting multiplier of 1.
        Assert.Equal(100, GameManager.Singleton().Score());
        Assert.True(Floats("+100"));
        Assert.True(Vector3.Distance(at, Find("booster").transform.position) < 0.5f);
        var rules = Find("rules").GetComponent<LoadNextLevelAfterDieCallbacks>();
        // deathCount is private, so it is read by reflection; this is one of the two deaths the
        // level needs.
        Assert.Equal(1, typeof(LoadNextLevelAfterDieCallbacks).GetField("deathCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(rules));
    }

    [Fact]
    public void APlainElectronTouchedByThePlayerDiesForItsPoints()
    {
        Level1();
        // Walking right takes the player off the ledge, onto the lower platform and into the plain
        // electron at x 14. The loop stops as soon as the electron is gone.
        Play("axis Horizontal 1");
        for (int i = 0; i < 600 && Find("electron"); i++) Play("wait 1");
        Assert.False(Find("electron"));
        Assert.Equal(100, GameManager.Singleton().Score());
        Assert.True(Floats("+100"));
    }

    [Fact]
    public void ABoosterThrowsThePlayerUpAddsAJumpAndRaisesTheMultiplierUntilLanding()
    {
        Level1();
        Assert.False(Floats("combo broken"));
        var electron = Left;
        // Three hits take the electron from 20 to 5.
        for (int i = 0; i < 3; i++)
        {
            Aim(electron.transform.position);
            Play("press Fire", "release Fire", "wait 13");
        }
        // The player then walks left under the electron and jumps.
        Play("wait 40", "axis Horizontal -1", "wait 100", "axis Horizontal 0", "mouse 400 500", "press Jump", "release Jump");
        for (int i = 0; i < 100 && electron; i++) Play("wait 1");
        Play("wait 1");
        // The booster raises the multiplier to 2 and gives back the spent jump, leaving 3.
        Assert.Equal(2, GameManager.Singleton().ScoreMultiplier());
        Assert.True(Floats("x2"));
        Assert.Equal(3, Player.JumpsLeft());
        float y = PlayerAt.y;
        Play("wait 30");
        Assert.True(PlayerAt.y > y + 2);
        // Landing breaks the combo. The wait stops at the "combo broken" text, with the multiplier
        // back at 1 and the player on the upper platform's top at y 0.
        for (int i = 0; i < 600 && !Floats("combo broken"); i++) Play("wait 1");
        Assert.Equal(1, GameManager.Singleton().ScoreMultiplier());
        Assert.InRange(PlayerAt.y, -0.01f, 0.1f);
    }

    [Fact]
    public void EnemyShotsOnTheHitboxHurtThenKillThePlayer()
    {
        Level1();
        // Raising the multiplier first lets the test see the hit reset it to 1.
        GameManager.Singleton().IncreaseScoreMultiplier();
        var colors = Find("player").GetComponent<CharColors>();
        var model = Find("player model").GetComponent<Renderer>().material;
        Play("axis Horizontal -1", "wait 60", "axis Horizontal 0");
        // Waits up to 300 frames for the first hit, which takes health from 4 to 3.
        for (int i = 0; i < 300 && Player.CurrentHealth() == 4; i++) Play("wait 1");
        Assert.Equal(3, Player.CurrentHealth());
        Assert.Equal(1, GameManager.Singleton().ScoreMultiplier());
        Assert.Equal("dead face", Face.name);
        Assert.Equal(colors.damageColor, model.color);
        Play("wait 55");
        Assert.Equal(3, Player.CurrentHealth());
        for (int i = 0; i < 900 && !Player.IsDead(); i++) Play("wait 1");
        Assert.Equal(colors.deadColor, model.color);
        Assert.Equal("dead face", Face.name);
        var at = PlayerAt;
        // Once the player is dead, movement and jump input no longer move it, and Return goes back
        // to the title.
        Play("axis Horizontal 1", "press Jump", "release Jump", "wait 30");
        Assert.Equal(at, PlayerAt);
        Play("key return", "wait 1");
        Assert.Equal("title", Application.loadedLevelName);
    }

    [Fact]
    public void ScoreRules()
    {
        // The score floors at zero: taking 50 from a reset score leaves 0.
        var game = GameManager.Singleton();
        game.ResetScore();
        game.AddToScore(-50);
        Assert.Equal(0, game.Score());
        Level1();
        // Health is lowered from 4 to 3 so the multiplier's health bonus has something to restore.
        Player.StartCoroutine(Player.HitByEnemy());
        // Raising the multiplier from 1 to 4 gives back a health point, shown as "health+".
        for (int i = 0; i < 3; i++) game.IncreaseScoreMultiplier();
        Assert.True(Floats("health+"));
        Assert.Equal(4, Player.CurrentHealth());
        for (int i = 0; i < 3; i++) game.IncreaseScoreMultiplier();
        Assert.False(Floats("health max"));
        // The seventh raise, to 8, finds health already full and shows "health max".
        game.IncreaseScoreMultiplier();
        Assert.True(Floats("health max"));
        Find("electron").GetComponent<Electron>().Die();
        // The plain electron's 100 points times the multiplier of 8.
        Assert.Equal(800, game.Score());
    }
}
