/*
 * Gives the tests one way to drive the game. Title and Level1 reset shared state and start a
 * scene, Play sends console commands and fails on any it does not know, and the lookups read the
 * live objects and the last drawn screen. Aim turns a world point into a mouse position so shots
 * go where a test wants. Tests run one at a time because every helper works on the engine's static
 * state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// drives the scenes that the example builds as the console player does
static class Game
{
    public static void Title(int highScore = 0)
    {
        // Inputs held by an earlier test are released first, since the input state outlives a
        // scene.
        Play("release Jump", "release Fire", "release Pause", "axis Horizontal 0", "mouse 400 300");
        PlayerPrefs.SetInt("HighScore", highScore);
        // Clears a quit left by an earlier test, which would otherwise stop the frame loop in
        // every Do.
        Engine.quit = false;
        Scenes.Register();
        Application.LoadLevel("title");
        // Runs the pending title load before the first command.
        Engine.RunFrame();
        Play("wait 1");
    }

    public static void Level1()
    {
        Title();
        // Return starts a new game, and five frames give level 1 time to load.
        Play("key return", "wait 5");
    }

    public static void Play(params string[] commands)
    {
        // The command is the failure message, so a mistyped one is named.
        foreach (var command in commands) Assert.True(ConsolePlayer.Do(command), command);
    }

    /// <summary>
    /// Inactive templates and destroyed objects, which convert to false, are left out.
    /// </summary>
    static GameObject[] Live => Engine.objects.Where(o => o.activeSelf && o).ToArray();
    public static GameObject[] All(string name) => Live.Where(o => o.name == name).ToArray();
    public static GameObject Find(string name) => All(name).FirstOrDefault();
    public static PlayerController Player => Find("player").GetComponent<PlayerController>();
    public static Vector3 PlayerAt => Find("player").transform.position;
    public static bool Shows(string text) => Engine.screen.Contains(text);
    public static GameObject Floating(string text) => Live.FirstOrDefault(o => o.GetComponent<TextMesh>()?.text == text);
    public static bool Floats(string text) => Floating(text) != null;

    // the mouse over a point of the world, as the camera sees it at the player's depth
    public static void Aim(Vector3 target)
    {
        var camera = Camera.main;
        float depth = Vector3.Distance(PlayerAt, camera.transform.position);
        // The world points under the screen's bottom-left and top-right corners at that depth.
        Vector3 low = camera.ScreenToWorldPoint(new Vector3(0, 0, depth)), high = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, depth));
        // The mouse position is linear between those corners. For example, with low.x -10, high.x
        // 10 and a width of 800, a target at x -5 gives 200.
        float x = (target.x - low.x) / (high.x - low.x) * Screen.width, y = (target.y - low.y) / (high.y - low.y) * Screen.height;
        Play(FormattableString.Invariant($"mouse {x} {y}"));
    }

    // fires at it, a shot each 0.25 s, until it dies
    public static void Shoot(GameObject target)
    {
        // At most 40 shots, after which the assertion fails if the target still lives.
        for (int i = 0; i < 40 && target; i++)
        {
            Aim(target.transform.position);
            Play("press Fire", "release Fire", "wait 13");
        }
        Assert.False(target);
    }
}
