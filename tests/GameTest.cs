using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start joins it: the example's scenes, its typed commands, captured output.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    protected string Output => output.ToString();

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Do(line);
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    // From the menu to a level of a mod, and past the objective panel.
    protected static void Play(int mod, int level)
    {
        Host.Start();
        Do("click Play", "click Mod" + mod, "click Mod" + mod + "Level" + level, "wait 6", "click Continue", "wait 1", "click Start");
    }
}
