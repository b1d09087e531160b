/*
 * Runs the game from typed commands. Start rebuilds the engine with the two scenes and shows the
 * main menu. Do turns one command line into a click, a key release, a mouse move, a mouse press or
 * release, or a wait, and then advances the frames. Screen prints the active UI as text. All three
 * share the engine's static state, so each command acts on the objects that the previous one left
 * behind.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part for this game: registers the scenes, loads "mainmenu", hands one typed command
/// to the scripts and runs its frames, and describes the screen.
/// </summary>
public static class Host
{
    public const string usage = "Commands: click NAME, key NAME (Escape, P, I), mouse X Y, press NAME, release, wait N";

    // tweak: a change to the scenes' Inspector values, made before they wake (the tests use it).
    public static void Start(Action tweak = null)
    {
        Engine.Reset();
        // Each builder calls tweak after making its objects. Engine.Load wakes nothing until the
        // builder returns, so a test's change is in place before any Awake runs.
        Engine.AddScene("mainmenu", () => { Scenes.MainMenu(); tweak?.Invoke(); });
        Engine.AddScene("Gameplay", () => { Scenes.Gameplay(); tweak?.Invoke(); });
        Application.LoadLevel("mainmenu");
        // This one frame runs Start on the menu's scripts before the first screen is printed.
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // The line is split at the first space only: "mouse 10 20" gives the command "mouse" and
        // the argument "10 20".
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        // The lookup runs for every command, but only click and press use it; a name that is
        // unmatched or inactive gives null, which tests false in their when clauses.
        var target = GameObject.Find(arg);
        int frames = 1;
        GameObject released = null;
        switch (words[0])
        {
            case "click" when target:
                EventSystem.Click(target);
                break;
            case "press" when target:
                Input.Press(target);
                break;
            case "click":
            case "press":
                Console.WriteLine("Nothing active is named " + arg + ".");
                return;
            // The key counts as released during the next frame only, because Frame clears keysUp
            // at its end.
            case "key" when Enum.TryParse(arg, out KeyCode key):
                Input.keysUp.Add(key);
                break;
            case "mouse" when arg.Split(' ') is var xy && xy.Length == 2 && float.TryParse(xy[0], out var x) && float.TryParse(xy[1], out var y):
                Input.mousePosition = new Vector3(x, y, 0);
                break;
            case "release":
                released = Input.Release();
                break;
            // If the number does not parse, the command falls to the usage line; zero or a
            // negative number runs no frames.
            case "wait" when int.TryParse(arg, out frames):
                break;
            default:
                Console.WriteLine(usage);
                return;
        }
        // The loop stops early once a script quits the application.
        for (int i = 0; i < frames && Engine.running; i++) Engine.Frame();
        // The position is read after the frames have run, so it shows where the object stands
        // after its OnMouseUp and the frames that followed.
        if (released) Console.WriteLine(released.name + " stands at " + released.transform.position);
    }

    // Each active panel of the canvas with its active texts and buttons, then the camera's position.
    public static string Screen()
    {
        var screen = new StringBuilder();
        var canvas = GameObject.Find("Canvas");
        for (int i = 0; canvas && i < canvas.transform.childCount; i++)
        {
            var panel = canvas.transform.GetChild(i);
            if (!panel.gameObject.activeSelf) continue;
            screen.AppendLine("[" + panel.name + "]");
            Describe(panel, screen);
        }
        return screen.AppendLine("Camera at " + Camera.main.transform.position).ToString();
    }

    /// <summary>
    /// Recurses only into active children that are not buttons, so a button's own label is never
    /// printed twice; a text that is empty is skipped.
    /// </summary>
    static void Describe(Transform parent, StringBuilder screen)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            var button = child.GetComponent<Button>();
            var text = child.GetComponent<Text>();
            if (!child.gameObject.activeSelf) continue;
            if (button) screen.AppendLine("  <" + child.name + ">" + (button.interactable ? "" : " (not interactable)"));
            else if (text && text.text != "") screen.AppendLine("  " + text.text);
            if (!button) Describe(child, screen);
        }
    }
}
