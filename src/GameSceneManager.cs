/*
 * Maps GameScene values to scene names and loads them, while recording which scene is being left.
 * Load parses the active scene's name back into a GameScene, so any scene that calls it needs a
 * name matching a member. lastDifferentScene changes only when the target differs from the scene
 * being left, so reloading the same scene keeps its value.
 */
using UnityEngine.SceneManagement;
using System;
using UnityEngine;

public enum GameScene
{
    Level,
    Main,
    Game,
    Splash,
    InfiniteLevel,
    Game_V2
}

public static class GameSceneManager
{
    public static string GetSceneName(GameScene scene)
    {
        switch (scene)
        {
            case GameScene.Level:
                return "Level";
            case GameScene.Main:
                return "Main";
            case GameScene.Game:
                return "Game";
            case GameScene.Splash:
                return "Splash";
            case GameScene.InfiniteLevel:
                return "InfiniteLevel";
            case GameScene.Game_V2:
                return "Game_V2";
            default:
                throw new Exception("Error Scene  GetSceneName "+scene );
        }
    }

    public static GameScene lastDifferentScene
    {
        get; private set;
    }
    public static GameScene lastScene
    {
        get; private set;
    }
    public static GameScene currentScene
    {
        get; private set;
    }

    public static void Load(GameScene scene)
    {
        // Enum.Parse compares names case-sensitively and throws for a name that is not a GameScene
        // member.
        lastScene = (GameScene)Enum.Parse(
            typeof(GameScene),
            SceneManager.GetActiveScene().name
        );
        currentScene = scene;
        // Reloading the current scene leaves lastDifferentScene pointing at the scene before it.
        if (currentScene != lastScene)
        {
            lastDifferentScene = lastScene;
        }
        Debug.Log("lastScene " + lastScene); 
        // Single mode unloads the scenes currently loaded.
        SceneManager.LoadScene(GetSceneName(scene), LoadSceneMode.Single);
    }
}
