using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the Main scene of the example through the stand-in's loop, as the host does.
/// </summary>
static class Arena
{
    /// <summary>
    /// Seeds Random, loads Main afresh and lets Generate fill the arena.
    /// </summary>
    public static void Load(int seed)
    {
        UnityEngine.Random.InitState(seed);
        MainScene.Register();
        SceneManager.LoadScene("Main");
        Run(0.06f);
    }

    /// <summary>
    /// Loads Main, picks the character and plays; returns the first piece once it has started.
    /// </summary>
    public static GameObject Play(int seed, int character = 0)
    {
        Load(seed);
        MainScene.startMenu.SelectCharacter(character);
        MainScene.startMenu.Play();
        Run(0.02f);
        return GlobalVariables.Player;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            PlayerLoop.Step();
        }
    }

    /// <summary>
    /// Puts the pointer on the screen pixel that shows this world point.
    /// </summary>
    public static void Point(Vector3 world)
    {
        Input.mousePosition = new Vector3(world.x * 20 + 500, world.y * 20 + 320, 0);
    }

    public static GameObject[] Live(string tag)
    {
        return ((GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))).Where(o => o.tag == tag).ToArray();
    }

    /// <summary>
    /// Runs the action and returns what it printed.
    /// </summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
