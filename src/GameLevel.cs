using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The board: one word at a time spawns above the top row, follows the touch and drops when the
/// touch ends, then combines with its neighbours by the characters' recipes.
/// </summary>
public class GameLevel : MonoBehaviour
{
    public string[] levelStartChars;
    public int girdSize;
    public int width;
    public int height;
    public float spawnX;
    public float spawnY;
    public int score;
    public GameTarget gameTarget;
    public GameUI gameUI;

    public GridPanel gridPanel;
    public WordObject wordPrefab;
    public PinyinManager pinyinManager;
    public GameManager gameManager;

    static readonly int[] dx = { -1, 1, 0, 0 };
    static readonly int[] dy = { 0, 0, 1, -1 };

    GameState state = GameState.levelStart;
    WordObject[,] board;
    bool[,] locked;
    int levelWidth;
    int levelHeight;
    WordObject spawnWord;
    int spawnColumn;
    string nextChar;
    bool lastTouched;
    bool touchBlocked;

    public void initBoard(int w, int h)
    {
        levelWidth = Mathf.Clamp(w, 1, width);
        levelHeight = Mathf.Clamp(h, 1, height);
        board = new WordObject[width, height];
        locked = new bool[width, height];
        gridPanel.girdSize = girdSize;
        gridPanel.width = width;
        gridPanel.height = height;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                if (x < w && y < h)
                {
                    gridPanel.CreateGrid(x, y);
                }
                else
                {
                    gridPanel.CreateBlockGrid(x, y);
                }
            }
        }
    }

    public void SetWord(int x, int y, string word, bool locked)
    {
        board[x, y] = CreateWord(x, y, word);
        this.locked[x, y] = locked;
    }

    public void init(bool play)
    {
        spawnColumn = Mathf.Clamp((int)spawnX, 0, levelWidth - 1);
        nextChar = DrawChar();
        SpawnNext();
        if (play)
        {
            this.play();
        }
    }

    /// <summary>
    /// A touch already down now (e.g. the click that ended the tutorial) is ignored until it ends.
    /// </summary>
    public void play()
    {
        state = GameState.playingComb;
        touchBlocked = gameManager.touched;
        lastTouched = false;
    }

    public void onGameSucceed()
    {
        state = GameState.finish;
        gameUI.PlaySucceedAnimation();
        if (!GameManager.isSpecial && GameSetting.singleton.unlockLevel < GameManager.level + 1)
        {
            GameSetting.singleton.unlockLevel = GameManager.level + 1;
        }
    }

    void Update()
    {
        gameTarget.updateTarget(Time.deltaTime);
        if (state != GameState.playingComb)
        {
            return;
        }
        bool touched = gameManager.touched;
        if (touchBlocked)
        {
            touchBlocked = touched;
        }
        else if (touched)
        {
            MoveSpawnWord(TouchColumn());
        }
        else if (lastTouched)
        {
            MoveSpawnWord(TouchColumn());
            Drop();
        }
        lastTouched = touched && !touchBlocked;
    }

    string DrawChar()
    {
        return levelStartChars[Random.Range(0, levelStartChars.Length)];
    }

    /// <summary>
    /// The next word spawns, and a new next word is drawn and shown with its reading.
    /// </summary>
    void SpawnNext()
    {
        spawnWord = CreateWord(spawnColumn, spawnY, nextChar);
        nextChar = DrawChar();
        gameManager.nextWord.text = nextChar;
        gameManager.nextWordPinyin.text = GameSetting.singleton.getCharacter(nextChar).pinyinString;
    }

    WordObject CreateWord(int x, float y, string word)
    {
        var wordObject = Instantiate(wordPrefab);
        wordObject.gameObject.SetActive(true);
        wordObject.transform.parent = gridPanel.root;
        wordObject.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
        wordObject.word = word;
        wordObject.character = GameSetting.singleton.getCharacter(word);
        wordObject.label.text = word;
        return wordObject;
    }

    /// <summary>
    /// The nearest cell to the touch, kept inside the level's columns.
    /// </summary>
    int TouchColumn()
    {
        float x = gameManager.touchPositionInWorld.x - gridPanel.root.position.x;
        return Mathf.Clamp(Mathf.RoundToInt(x / girdSize), 0, levelWidth - 1);
    }

    void MoveSpawnWord(int column)
    {
        spawnColumn = column;
        spawnWord.transform.localPosition = new Vector2(column * girdSize, spawnY * girdSize);
    }

    /// <summary>
    /// The word stops on the first taken cell or the bottom row; a full column refuses it.
    /// </summary>
    void Drop()
    {
        int x = spawnColumn;
        int y = levelHeight - 1;
        if (board[x, y] != null)
        {
            return;
        }
        while (y > 0 && board[x, y - 1] == null)
        {
            y--;
        }
        board[x, y] = spawnWord;
        locked[x, y] = false;
        spawnWord.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
        Combine(x, y);
        Fall();
        SpawnNext();
    }

    /// <summary>
    /// Combines the word at (x, y) until no recipe fits or its result fits a target.
    /// </summary>
    void Combine(int x, int y)
    {
        var used = new bool[4];
        while (board[x, y] != null && !locked[x, y])
        {
            var word = board[x, y];
            var entry = FindRecipe(x, y, used);
            if (entry == null)
            {
                return;
            }
            Vector2 position = word.transform.position;
            for (int k = 0; k < 4; k++)
            {
                if (used[k])
                {
                    Clear(x + dx[k], y + dy[k]);
                }
            }
            Clear(x, y);
            var result = CreateWord(x, y, entry._char._char);
            board[x, y] = result;
            score++;
            pinyinManager.CreatePinyinShow(result.character.pinyin, position);
            if (gameTarget.checkTarget(result))
            {
                Clear(x, y);
            }
        }
    }

    /// <summary>
    /// The first combTo entry whose other ingredients are all unlocked neighbours, one neighbour
    /// each; used marks those neighbours.
    /// </summary>
    CombTo FindRecipe(int x, int y, bool[] used)
    {
        var word = board[x, y];
        foreach (var entry in word.character.combTo)
        {
            var need = entry.comb.Where(c => c != ';').Select(c => c + "").ToList();
            if (!need.Remove(word.word))
            {
                continue;
            }
            for (int k = 0; k < 4; k++)
            {
                used[k] = false;
            }
            bool fits = true;
            foreach (var c in need)
            {
                int k = 0;
                while (k < 4 && (used[k] || NeighbourWord(x + dx[k], y + dy[k]) != c))
                {
                    k++;
                }
                if (k == 4)
                {
                    fits = false;
                    break;
                }
                used[k] = true;
            }
            if (fits)
            {
                return entry;
            }
        }
        return null;
    }

    string NeighbourWord(int x, int y)
    {
        if (x < 0 || y < 0 || x >= width || y >= height || board[x, y] == null || locked[x, y])
        {
            return null;
        }
        return board[x, y].word;
    }

    void Clear(int x, int y)
    {
        Destroy(board[x, y].gameObject);
        board[x, y] = null;
        locked[x, y] = false;
    }

    /// <summary>
    /// Compacts each column downwards; a locked word stays put and the words above it rest on it.
    /// </summary>
    void Fall()
    {
        for (int x = 0; x < width; x++)
        {
            int bottom = 0;
            for (int y = 0; y < height; y++)
            {
                if (board[x, y] == null)
                {
                    continue;
                }
                if (locked[x, y])
                {
                    bottom = y + 1;
                    continue;
                }
                if (y != bottom)
                {
                    board[x, bottom] = board[x, y];
                    board[x, y] = null;
                    board[x, bottom].transform.localPosition = new Vector2(x * girdSize, bottom * girdSize);
                }
                bottom++;
            }
        }
    }
}
