/*
 * Checks the player's movement in level 1. It covers walking, falling off the ledge and landing,
 * charged jumps with their slow motion, trail and jump count, the cursor's charge and aim display,
 * and recovery from the end of the world. Clips, faces and colours are read back by the names and
 * colours the scene builder gave them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class MovementTests
{
    /// <summary>
    /// The clip the player's model is playing now.
    /// </summary>
    static string Clip => Find("player model").GetComponent<Animation>().playing;
    static Texture Face => Find("player").GetComponent<PlayerFaceTextures>().faceMaterial.mainTexture;

    [Fact]
    public void WalksOnTheGroundFallsOffTheLedgeAndLands()
    {
        Level1();
        // 59 frames of walking right cover about 3 units from x 0.
        Play("axis Horizontal 1", "wait 59");
        Assert.InRange(PlayerAt.x, 2.95f, 3.05f);
        Assert.Equal("run", Clip);
        // Stopping halts the player at once: x holds through 10 more frames, and the idle clip
        // plays.
        Play("axis Horizontal 0", "wait 10");
        Assert.InRange(PlayerAt.x, 2.95f, 3.05f);
        Assert.Equal("idle", Clip);
        // 80 more frames take the player past the ledge at x 5, so it is falling between the
        // platform tops at 0 and -3.
        Play("axis Horizontal 1", "wait 80");
        Assert.InRange(PlayerAt.y, -2.9f, -0.1f);
        Play("axis Horizontal 0", "wait 60");
        // It lands on the lower platform's top at -3 and stays there.
        Assert.InRange(PlayerAt.y, -3.01f, -2.9f);
        Play("wait 60");
        Assert.InRange(PlayerAt.y, -3.01f, -2.9f);
    }

    [Fact]
    public void ChargedJumpsCountDownLeaveATrailAndResetOnLanding()
    {
        Level1();
        // Holding Jump charges: time slows to a tenth, the pain face shows and the charge clip
        // plays.
        Play("mouse 600 500", "press Jump");
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal("pain face", Face.name);
        Assert.Equal("charge", Clip);
        // Releasing after the charge jumps up and right toward the mouse, spends one of three
        // jumps and leaves trail dots.
        Play("wait 30", "release Jump", "wait 30");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Player.JumpsLeft());
        Assert.True(PlayerAt.x > 0.5f && PlayerAt.y > 0.5f);
        Assert.NotEmpty(All("dot"));
        // Two quick jumps use up the rest.
        Play("mouse 400 500", "press Jump", "release Jump", "press Jump", "release Jump");
        Assert.Equal(0, Player.JumpsLeft());
        // With no jumps left, pressing Jump does not slow time.
        Play("press Jump");
        Assert.Equal(1, Time.timeScale);
        Play("release Jump");
        // Landing restores all three jumps, and the dots fade away within 70 frames.
        for (int i = 0; i < 900 && Player.JumpsLeft() == 0; i++) Play("wait 1");
        Assert.Equal(3, Player.JumpsLeft());
        Play("wait 70");
        Assert.Empty(All("dot"));
        Play("press Jump", "wait 5");
        Assert.Equal("charge", Clip);
    }

    [Fact]
    public void ALongerChargeJumpsHigher()
    {
        // Each call starts a fresh game, so both heights are measured from the same start.
        float HeightAfter(int chargeFrames)
        {
            Level1();
            Play("mouse 400 500", "press Jump", $"wait {chargeFrames}", "release Jump", "wait 30");
            return PlayerAt.y;
        }
        // 50 frames of charge lift the player more than a unit higher than 5 frames do.
        Assert.True(HeightAfter(50) > HeightAfter(5) + 1);
    }

    [Fact]
    public void CursorShowsTheChargeAndTheAimAndJumpsLeftBesideIt()
    {
        Level1();
        Play("mouse 400 500", "wait 1");
        Assert.True(Shows("[cursor0]"));
        Assert.True(Shows("jumps left: 3"));
        Play("press Jump", "wait 30");
        // 30 frames of charge show cursor3; 60 frames and an aim to the side show a turned
        // cursor5.
        Assert.True(Shows("[cursor3]"));
        Play("wait 30", "mouse 600 300");
        Assert.Contains(Engine.screen, s => s.StartsWith("[cursor5 turned "));
        Play("press Pause");
        // The pause screen hides the cursor and the jumps-left line.
        Assert.DoesNotContain(Engine.screen, s => s.StartsWith("[cursor") || s.StartsWith("jumps left"));
    }

    [Fact]
    public void FallingIntoTheEndOfTheWorldRecovers()
    {
        Level1();
        var model = Find("player model").GetComponent<Renderer>().material;
        var colors = Find("player").GetComponent<CharColors>();
        Play("axis Horizontal 1");
        // The lower platform ends at x 18, and past it the player falls until below y -5.
        for (int i = 0; i < 900 && PlayerAt.y > -5; i++) Play("wait 1");
        // A jump during the fall spends one jump, and the raised multiplier lets the test see the
        // recovery break the combo.
        Play("axis Horizontal 0", "mouse 400 500", "press Jump", "release Jump");
        GameManager.Singleton().IncreaseScoreMultiplier();
        Assert.Equal(2, Player.JumpsLeft());
        for (int i = 0; i < 900 && !Floats("recovery"); i++) Play("wait 1");
        Assert.True(Floats("combo broken"));
        Assert.Equal(1, GameManager.Singleton().ScoreMultiplier());
        Play("wait 30");
        var text = Floating("recovery").transform.position;
        // The recovery text floats 2.5 units above the player, at the spawner's yOffset.
        Assert.Equal(new Vector3(0, 2.5f, 0), text - PlayerAt);
        Assert.Equal(3, Player.JumpsLeft());
        Assert.Equal(colors.deadColor, model.color);
        float y = PlayerAt.y;
        Play("wait 60");
        // Recovery throws the player more than 5 units up in 60 frames while it keeps the dead
        // colour; 40 frames later the default colour returns.
        Assert.True(PlayerAt.y > y + 5);
        Assert.Equal(colors.deadColor, model.color);
        Play("wait 40");
        Assert.Equal(colors.defaultColor, model.color);
    }
}
