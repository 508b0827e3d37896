/*
 * Drives the Game scene from the console. It resets the player with a save folder under local
 * application data, takes the level from the arguments, then registers and loads the Game scene.
 * After two frames it prints the screen. Each non-blank input line is then echoed, run and
 * followed by another print, until input ends.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part for the Game scene: loads it for the level given in the
/// arguments, then runs the commands read from standard input and prints what the screen shows.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Player.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hanzi-fall"));
        // "special 3" gives special level 3, "5" gives level 5, and no arguments give level 0. A
        // non-numeric index makes int.Parse throw.
        GameManager.isSpecial = args.Length > 0 && args[0] == "special";
        var index = args.Skip(GameManager.isSpecial ? 1 : 0).FirstOrDefault();
        GameManager.level = index == null ? 0 : int.Parse(index);
        var scene = GameSceneManager.GetSceneName(GameScene.Game);
        Player.AddScene(scene, GameSceneBuilder.Build);
        SceneManager.LoadScene(scene);
        Player.Step(GameSceneBuilder.FrameTime);
        Player.Step(GameSceneBuilder.FrameTime);
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            // Repeated spaces are dropped, so "tap  10 20" still yields three parts. Too few parts
            // make Run throw.
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            PrintScreen();
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any machine locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>tap X Y, drag X1 Y1 X2 Y2, key space|escape, wait SECONDS; positions in screen pixels.</summary>
    public static void Run(string[] command)
    {
        switch (command[0])
        {
            case "tap":
                Drag(Number(command[1]), Number(command[2]), Number(command[1]), Number(command[2]));
                break;
            case "drag":
                Drag(Number(command[1]), Number(command[2]), Number(command[3]), Number(command[4]));
                break;
            case "key":
                Player.PressKey(command[1] == "space" ? KeyCode.Space : KeyCode.Escape);
                Player.Step(GameSceneBuilder.FrameTime);
                break;
            case "wait":
                Wait(Number(command[1]));
                break;
            default:
                Console.WriteLine("unknown command: " + command[0]);
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // Steps whole frames until the seconds are covered, so "wait 0.05" steps twice (at t 0 and
        // about 0.033). Zero or negative waits step no frames.
        for (float t = 0; t < seconds; t += GameSceneBuilder.FrameTime)
        {
            Player.Step(GameSceneBuilder.FrameTime);
        }
    }

    /// <summary>Presses at the start, moves to the end over five frames and releases there.</summary>
    static void Drag(float x1, float y1, float x2, float y2)
    {
        // i runs from 0 to 5, giving six pressed frames at fractions 0, 0.2, 0.4, 0.6, 0.8 and 1.
        // From (0, 0) to (100, 0), x goes 0, 20, 40, 60, 80, 100, and a seventh frame releases.
        for (int i = 0; i <= 5; i++)
        {
            Player.SetPointer(Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), i / 5f), true);
            Player.Step(GameSceneBuilder.FrameTime);
        }
        Player.SetPointer(new Vector2(x2, y2), false);
        Player.Step(GameSceneBuilder.FrameTime);
    }

    static void PrintScreen()
    {
        // Orders labels top row first, then left to right, so "1" at (90, 1230) comes before "木"
        // at (660, 1230) and prints as "screen: 1@90,1230 木@660,1230". Positions are world
        // coordinates.
        var texts = UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => (t.text, t.transform))
            .Concat(UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>().Select(t => (t.text, t.transform)))
            .Concat(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => (t.text, t.transform)))
            .Where(t => !string.IsNullOrEmpty(t.text))
            .OrderByDescending(t => t.transform.position.y).ThenBy(t => t.transform.position.x);
        Console.WriteLine("screen:" + string.Concat(texts.Select(t => $" {t.text}@{t.transform.position.x},{t.transform.position.y}")));
    }
}
