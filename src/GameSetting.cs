/*
 * Loads the game's data tables from text assets once per run and serves them: recipes (combs),
 * pinyin readings, and the normal and special level lists. On the first instance, Awake parses the
 * assets, merges them into the static gameSettings, and builds the character table and level
 * lists. It then marks loading as finished and runs the callback stored by whenLoadFinish.
 * getCharacter creates characters on demand in _characters, which LoadLevelComb swaps per level.
 * unlockLevel is persisted through FileBasedPrefs. Later instances destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Text.RegularExpressions;

public class GameSettingData
{
    public Comb combs;
    public Pinyin pinyin;
    public Levels levels;
    public Levels specialLevels;
}

public class GameSetting : MonoBehaviour
{
    /// <summary>
    /// Board dimensions that GameManager uses when placing a level's starting characters.
    /// </summary>
    public const int width = 6;
    public const int height = 9;

    public TextAsset colorsAsset;
    public TextAsset pinyinAsset;
    public TextAsset combAsset;
    public TextAsset dictionaryAsset;
    public TextAsset levelsAsset;
    public TextAsset specialLevelsAsset;

    public static GameSettingData gameSettings = new GameSettingData();
    public static List<GameLevelData> levels;
    public static List<GameLevelData> specialLevels;
    static int version = 1;
    static int levelVersion = 1;

    /// <summary>
    /// getCharacter reads and fills _characters. _originalCharacters keeps the table built from the
    /// base recipes, so LoadLevelComb can restore it.
    /// </summary>
    static Dictionary<string, GameCharacter> _characters = new Dictionary<string, GameCharacter>();
    static Dictionary<string, GameCharacter> _originalCharacters = new Dictionary<string, GameCharacter>();
    static bool isLoadFinish = false;
    static JObject colorsJson;

    /// <summary>
    /// Holds one callback only: whenLoadFinish replaces it, so only the last action registered
    /// before loading finishes will run.
    /// </summary>
    Action onLoadFinish = () => { };

    private int _unlockLevel;

    public static GameSetting singleton { get; private set; }

    public string[] specialLevelNames
    {
        get
        {
            // Builds a new array on every read, in the order of gameSettings.specialLevels.
            string[] names = new string[gameSettings.specialLevels.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = gameSettings.specialLevels[i].name;
            }
            return names;
        }
    }


    public int levelCount
    {
        get
        {
            return levels.Count;
        }
    }

    public string GetLevelName(int levelIndex)
    {
        var str = GameManager.ToChineseNum(levelIndex + 1);
        return "第" + str + "章";
    }

    
    public string[] getPinyin(string word)
    {
        try
        {
            // Any exception from the lookup produces an empty array instead.
            return gameSettings.pinyin[word];
        }
        catch (Exception)
        {
            return new string[0];
        }
    }
    

    public GameLevelData getLevel(int index, bool isSpecial)
    {
        List<GameLevelData> list;

        if (isSpecial)
        {
            list = specialLevels;

        }
        else
        {
            list = levels;
        }
        // An index past the end falls back to the first level: with 30 levels, index 30 returns
        // level 0.
        if (index >= list.Count)
        {
            return list[0];
        }
        else
        {
            return list[index];
        }
    }

    public GameCharacter getCharacter(string _char)
    {
        GameCharacter character;
        // Characters are created on first request and cached, so later calls, including recipe
        // loading, add to the same object. Missing pinyin becomes an empty array.
        if (!_characters.TryGetValue(_char, out character))
        {
            character = new GameCharacter(_char);
            if (!gameSettings.pinyin.TryGetValue(_char, out character.pinyin))
            {
                character.pinyin = new string[0];
            }
            _characters[_char] = character;
        }
        return character;
    }

    void loadCharactersData(Comb combs, Dictionary<string, string> effects = null)
    {
        foreach (var pair in combs)
        {
            var combGroup = pair.Value;
            var character = getCharacter(pair.Key);
            // Each load overwrites combFrom with this key's recipe group.
            character.combFrom = combGroup;
            if (effects != null)
            {
                // When the character has no entry, TryGetValue writes null, which clears any
                // earlier effect.
                effects.TryGetValue(character._char, out character.effect);
            }

            // Every character in a recipe except ';' gets a CombTo pointing back at the result.
            // Example: "A;B" adds one entry to A and one to B, and "AAB" adds two entries to A.
            for (int i = 0; i < combGroup.Length; i++)
            {
                var comb = combGroup[i];
                for (int j = 0; j < comb.Length; j++)
                {
                    if (comb[j] == ';')
                    {
                        continue;
                    }
                    getCharacter(comb[j] + "").combTo.Add(new CombTo()
                    {
                        _char = character,
                        comb = comb
                    });
                }
            }
        }
    }

    static List<GameLevelDataChar> loadLevelWords(string wordsText, string extra)
    {
        var list = new List<GameLevelDataChar>();
        // The capture group keeps digit runs as items, and the empty lookahead splits between
        // every character; blank items are then dropped. Example: "ab3c" becomes "a", "b", "3",
        // "c".
        var cs = Regex.Split(wordsText, "([0-9]+|(?!$))");
        cs = Array.FindAll<string>(cs, (e) => { return e.Trim() != ""; });
        int weight;
        int parsedWeight;
        for (int i = 0; i < cs.Length; i++)
        {
            string _char = cs[i];
            weight = 1;
            // A number right after a character becomes its weight and is consumed. For "ab3c", a
            // gets 1, b gets 3 and c gets 1.
            if (i + 1 < cs.Length && int.TryParse(cs[i + 1], out parsedWeight))
            {
                weight = parsedWeight;
                i++;
            }
            list.Add(new GameLevelDataChar() { _char = _char, weight = weight });
        }
        // Extra characters double every existing weight and join with weight 1. Example: "a3b"
        // with extra "c" gives a 6, b 2, c 1.
        if (!string.IsNullOrEmpty(extra))
        {

            for (int i = 0; i < list.Count; i++)
            {
                list[i].weight *= 2;
            }

            for (int i = 0; i < extra.Length; i++)
            {
                list.Add(new GameLevelDataChar() { _char = extra[i] + "", weight = 1 });
            }
        }
        return list;
    }

    static List<GameLevelData> loadLevels(Levels levels)
    {
        var datas = new List<GameLevelData>();
        for (int i = 0; i < levels.Length; i++)
        {
            var level = levels[i];
            var data = new GameLevelData(level);
            data.chars = loadLevelWords(level.chars, level.extra).ToArray();
            datas.Add(data);
        }
        return datas;
    }

    /// <summary>
    /// Runs the action at once if loading has finished; otherwise it stores the action for Awake to
    /// call.
    /// </summary>
    public void whenLoadFinish(Action action)
    {
        if (isLoadFinish)
        {
            action();
        }
        else
        {
            onLoadFinish = action;
        }
    }

    void loadLocalSetting(GameSettingData settings)
    {
        print("load localStorage Setting");
        appendGameSetting(settings);
        loadGame();
    }

    /// <summary>
    /// Only non-null parts replace the static settings; the others keep their current values.
    /// </summary>
    private void appendGameSetting(GameSettingData setting)
    {
        if (setting.combs != null)
        {
            gameSettings.combs = setting.combs;
        }
        if (setting.levels != null)
        {
            gameSettings.levels = setting.levels;
        }
        if (setting.specialLevels != null)
        {
            gameSettings.specialLevels = setting.specialLevels;
        }
        if (setting.pinyin != null)
        {
            gameSettings.pinyin = setting.pinyin;
        }
    }

    void loadGame()
    {
        loadCharactersData(gameSettings.combs);
        // This assigns the reference, not a copy: both fields share one dictionary until
        // LoadLevelComb gives _characters a new one.
        _originalCharacters = _characters;
        levels = loadLevels(gameSettings.levels);
        specialLevels = loadLevels(gameSettings.specialLevels);

    }

    /// <summary>
    /// A null comb restores the base table, which no level changes. A level with its own recipes
    /// builds its characters afresh from the base recipes, then the level's on top, so the level's
    /// combFrom wins for shared characters.
    /// </summary>
    public void LoadLevelComb(GameLevelData levelData)
    {
        if (levelData.comb == null)
        {
            _characters = _originalCharacters;
            return;
        }
        _characters = new Dictionary<string, GameCharacter>();
        loadCharactersData(gameSettings.combs);
        loadCharactersData(levelData.comb, levelData.effects);
    }

    public int unlockLevel
    {
        get
        {
            return _unlockLevel;
        }
        set
        {
            _unlockLevel = value;
            // Every assignment is written straight to FileBasedPrefs.
            FileBasedPrefs.SetInt("unlockLevel", value);

        }
    }

    void Awake()
    {
        // The first GameSetting survives scene loads; any later copy destroys itself before
        // loading anything.
        if (singleton)
        {
            Destroy(gameObject);
            return;
        }

        singleton = this;

        DontDestroyOnLoad(gameObject);

        _unlockLevel = FileBasedPrefs.GetInt("unlockLevel", 0);
        print("unlockLevel " + _unlockLevel);

        // The static flag stops the assets from being parsed again if a new instance becomes
        // singleton after loading has finished.
        if (isLoadFinish) return;
        var settings = new GameSettingData()
        {
            combs = new Comb(combAsset.text),
            pinyin = new Pinyin(pinyinAsset.text),
            levels = new Levels(levelsAsset.text),
            specialLevels = new Levels(specialLevelsAsset.text),
        };
        // The as cast leaves colorsJson null when "colors" is missing or is not an object.
        colorsJson = JObject.Parse(colorsAsset.text).GetValue("colors") as JObject;

        loadLocalSetting(settings);


        // The flag is set and the callback runs only after every table is built, so initLevel sees
        // complete data.
        isLoadFinish = true;
        onLoadFinish();
    }
}
