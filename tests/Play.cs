using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the engine stand-in as the player would: a fresh engine with its prefs in a folder of the
/// test's own, frames of 1/30 s, and the Game scene as the example program builds it.
/// </summary>
static class Play
{
    public static string Fresh(string dataPath = null)
    {
        dataPath ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Player.Reset(dataPath);
        return dataPath;
    }

    /// <summary>Loads the Game scene for a level, as the level list does, and waits out the opening.</summary>
    public static GameManager Game(int level, bool special = false, float opening = 3.2f)
    {
        GameManager.level = level;
        GameManager.isSpecial = special;
        Player.AddScene("Game", GameSceneBuilder.Build);
        SceneManager.LoadScene("Game");
        Program.Wait(opening);
        return UnityEngine.Object.FindObjectsOfType<GameManager>().Single();
    }

    public static void Tap(float x, float y)
    {
        Program.Run(new[] { "tap", x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture) });
    }

    /// <summary>Taps above column x of the board: the spawned word moves there and drops.</summary>
    public static void Drop(int x)
    {
        Tap(GameSceneBuilder.BoardX + 100 * x, 600);
    }

    /// <summary>The word standing at cell (x, y) of the board (y 9 is the spawn row), or null.</summary>
    public static string Word(int x, int y)
    {
        return UnityEngine.Object.FindObjectsOfType<WordObject>().Where(w => w.transform.position.x == GameSceneBuilder.BoardX + 100 * x
            && w.transform.position.y == GameSceneBuilder.BoardY + 100 * y).Select(w => w.word).SingleOrDefault();
    }
}
