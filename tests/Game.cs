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
        Play("release Jump", "release Fire", "release Pause", "axis Horizontal 0", "mouse 400 300");
        PlayerPrefs.SetInt("HighScore", highScore);
        Engine.quit = false;
        Scenes.Register();
        Application.LoadLevel("title");
        Engine.RunFrame();
        Play("wait 1");
    }

    public static void Level1()
    {
        Title();
        Play("key return", "wait 5");
    }

    public static void Play(params string[] commands)
    {
        foreach (var command in commands) Assert.True(ConsolePlayer.Do(command), command);
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeSelf && o);
    public static GameObject[] All(string name) => Engine.objects.Where(o => o.name == name && o.activeSelf && o).ToArray();
    public static PlayerController Player => Find("player").GetComponent<PlayerController>();
    public static Vector3 PlayerAt => Find("player").transform.position;
    public static bool Shows(string text) => Engine.screen.Contains(text);
    public static GameObject Floating(string text) => Engine.objects.FirstOrDefault(o => o.activeSelf && o && o.GetComponent<TextMesh>()?.text == text);
    public static bool Floats(string text) => Floating(text) != null;

    // the mouse over a point of the world, as the camera sees it at the player's depth
    public static void Aim(Vector3 target)
    {
        var camera = Camera.main.transform.position;
        float depth = Vector3.Distance(PlayerAt, camera), halfHeight = depth * Mathf.Sin(Mathf.Deg2Rad * 30) / Mathf.Cos(Mathf.Deg2Rad * 30);
        float x = ((target.x - camera.x) / (halfHeight * 4 / 3) + 1) * 400, y = ((target.y - camera.y) / halfHeight + 1) * 300;
        Play(FormattableString.Invariant($"mouse {x} {y}"));
    }

    // fires at it, a shot each 0.25 s, until it dies
    public static void Shoot(GameObject target)
    {
        for (int i = 0; i < 40 && target; i++)
        {
            Aim(target.transform.position);
            Play("press Fire", "release Fire", "wait 13");
        }
        Assert.False(target);
    }
}
