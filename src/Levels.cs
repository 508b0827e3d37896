using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One level as written in the JSON; GameLevelData turns it into what the game uses.
/// </summary>
public class Level
{
    public string name;
    public string chars;
    public string extra;
    public string target;
    public int score;
    public int candidate;
    public int width;
    public int height;
    public string succeedAnimation;
    public string[] grids;
    public string[] unlockGrids;
    public Comb comb;
    public Dictionary<string, string> effects;
}

public class Levels
{
    Level[] levels;

    public Levels(string json)
    {
        levels = JsonConvert.DeserializeObject<Level[]>(json);
    }

    public int Length
    {
        get
        {
            return levels.Length;
        }
    }

    public Level this[int index]
    {
        get
        {
            return levels[index];
        }
    }
}
