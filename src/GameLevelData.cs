using System.Collections.Generic;

public class GameLevelDataChar
{
    public string _char;
    public int weight;
}

public class GameLevelData
{
    public GameLevelDataChar[] chars;
    public string target;
    public int score;
    public int candidate;
    public int width;
    public int height;
    public string succeedAnimation;
    public char[,] grids = new char[GameSetting.width, GameSetting.height];
    public bool[,] unlockGrids;
    public Comb comb;
    public Dictionary<string, string> effects;

    /// <summary>
    /// The level's grids and unlockGrids are one string per row, the first being y = 0, with x the
    /// index in the string. '.' is an empty cell; '1' unlocks the start word there.
    /// </summary>
    public GameLevelData(Level level)
    {
        target = level.target;
        score = level.score;
        candidate = level.candidate;
        width = level.width > 0 ? level.width : GameSetting.width;
        height = level.height > 0 ? level.height : GameSetting.height;
        succeedAnimation = level.succeedAnimation;
        comb = level.comb;
        effects = level.effects;
        if (level.unlockGrids != null)
        {
            unlockGrids = new bool[GameSetting.width, GameSetting.height];
        }
        for (int y = 0; y < GameSetting.height; y++)
        {
            for (int x = 0; x < GameSetting.width; x++)
            {
                char c = Cell(level.grids, x, y);
                grids[x, y] = c == '.' ? '\0' : c;
                if (unlockGrids != null)
                {
                    unlockGrids[x, y] = Cell(level.unlockGrids, x, y) == '1';
                }
            }
        }
    }

    static char Cell(string[] rows, int x, int y)
    {
        return rows != null && y < rows.Length && x < rows[y].Length ? rows[y][x] : '\0';
    }

    /// <summary>
    /// Each character repeated by its weight, for drawing at random.
    /// </summary>
    public string[] getLevelCharArray()
    {
        var list = new List<string>();
        foreach (var c in chars)
        {
            for (int i = 0; i < c.weight; i++)
            {
                list.Add(c._char);
            }
        }
        return list.ToArray();
    }
}
