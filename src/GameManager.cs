/*
 * Sets up and starts one level of the game scene from static fields (level, isSpecial,
 * levelStartScore), which survive scene loads. In Start, initLevel runs once GameSetting has
 * loaded its data. It loads the level's recipes, configures gameLevel and its target, and places
 * the starting characters. Meanwhile the opening animation is destroyed after a wait, and
 * StartGame starts play. Update copies the mouse state into the touch fields every frame.
 * ToChineseNum writes level numbers as Chinese numerals for the labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using TMPro;

public enum GameState
{
    levelStart, playingComb, finish
}
public class GameManager : MonoBehaviour
{
    public static int bestScore = 0;
    /// <summary>
    /// This is static, so the chosen level survives SceneManager.LoadScene; LoadLevel sets it
    /// before reloading the game scene.
    /// </summary>
    public static int level = 24;
    public static bool isSpecial = false;
    public static int failCount=0;

    public static int levelStartScore = 0;

    public GameLevel gameLevel;
    public PinyinManager pinyinManager;
    public TextMesh nextWord;
    public TextMesh nextWordPinyin;
    public TextMesh levelLabel;
    public TextMesh levelLabelInTarget;

    public int girdSize = 100;
    public int width = 6;
    public int height = 9;
    public int viewWidth = 1042;
    public int viewHeight;

    public Vector2 touchPosition = new Vector2(0, 0);
    public Vector2 touchPositionInWorld = new Vector2(0, 0);
    public Vector2 touchMoveNormalized = new Vector2(0, 0);
    public int levelScore = 0;

    public TextMeshPro levelTextMesh;
    public TextMeshPro levelTextMesh_EN;

    public bool touched=false;
    Vector2 lastTouchPosition;
    private float playWaitingTime = 3.6f;
    public GameObject openingAnimation;
    public TutorialManager tutorialManager;

    void Start()
    {
        // Keeps the screen's aspect at a fixed viewWidth. For example, 1042 on a 1080x1920 screen
        // gives (int)(1042 * 1920 / 1080) = 1852.
        viewHeight = (int)(viewWidth * (float)Screen.height / Screen.width);
        GameSetting.singleton.whenLoadFinish(() =>
        {
            initLevel();
        });
        // Special levels show their stored name. Normal levels show a Chinese chapter title and
        // "LEVEL n", where the 0-based level is shown 1-based.
        levelTextMesh.text = isSpecial ? GameSetting.singleton.specialLevelNames[level] : GameSetting.singleton.GetLevelName(level);
        levelTextMesh_EN.text = isSpecial ? GameSetting.singleton.specialLevelNames[level] : ("LEVEL " + (level + 1));
        // If GameSetting had already loaded, initLevel ran synchronously inside whenLoadFinish and
        // set playWaitingTime to 3 before this read. Otherwise the field's initial 3.6 is used.
        UnityEngine.Object.Destroy(openingAnimation, playWaitingTime);
        StartCoroutine(StartGame(playWaitingTime));
    }

    Vector2 Screen2World(Vector2 position)
    {
        return GameInput.Screen2World(position);
    }

    void setTouchPosition(Vector2 position)
    {
        touchPosition = position;
        touchPositionInWorld = Screen2World(position);
    }

    void setTouchMove(Vector2 position)
    {
        // Movement is a fraction of the screen size: a 54-pixel drag on a 1080-pixel-wide screen
        // gives x = 0.05.
        touchMoveNormalized.x = position.x / Screen.width;
        touchMoveNormalized.y = position.y / Screen.height;
    }


    void UpdateTouch()
    {
        Vector2 touchPosition = Input.mousePosition;
        // touched records whether button 0 was down on the previous frame. On release, only the
        // final position is stored. While the button is held, the per-frame delta becomes
        // touchMoveNormalized.
        if (touched)
        {
            if (!Input.GetMouseButton(0))
            {             
                setTouchPosition(touchPosition);
                touched = false;
            }
            else
            {
                setTouchPosition(touchPosition);
                setTouchMove(touchPosition - lastTouchPosition);
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                setTouchPosition(touchPosition);
                // A new press starts with zero movement, so the previous drag's last delta does
                // not carry over.
                touchMoveNormalized = new Vector2(0, 0);
                touched = true;
            }
        }
        // This is stored every frame, pressed or not, so the first held frame measures its delta
        // from the press frame.
        lastTouchPosition = touchPosition;

    }

    public void onGameSucceed()
    {


    }

    public void onGameFail()
    {

    }

    void initLevel()
    {
        // getLevel returns the list's first level when the index is past the end.
        var levelData = GameSetting.singleton.getLevel(level, isSpecial);
        // This replaces the character table with this level's recipes before any characters are
        // placed on the board.
        GameSetting.singleton.LoadLevelComb(levelData);
        gameLevel.levelStartChars = levelData.getLevelCharArray();
        gameLevel.girdSize = girdSize;
        gameLevel.width = width;
        gameLevel.height = height;
        // width / 2 is integer division before Mathf.Ceil, so width 6 gives spawnX 3 and width 7
        // also gives 3.
        gameLevel.spawnX = Mathf.Ceil((width / 2));
        gameLevel.spawnY = height;
        gameLevel.score = levelStartScore;
        // The completion callback is set before gameTarget.init.
        gameLevel.gameTarget.onLevelCompleted = () =>
          {
              gameLevel.onGameSucceed();
          };
        gameLevel.gameTarget.init(levelData.target, levelData.score, levelData.candidate);
        gameLevel.initBoard(levelData.width, levelData.height);
        gameLevel.gameUI.succeedAnimationName = levelData.succeedAnimation;
        //Place start words
        if (levelData.grids != null)
        {
            for (int y = 0; y < GameSetting.height; y++)
            {
                for (int x = 0; x < GameSetting.width; x++)
                {
                    // This loops over the fixed 6x9 GameSetting size, with grids indexed [x, y].
                    // Zero means an empty cell. The cell value becomes the word through + "". The
                    // last argument is true when unlockGrids is absent, and otherwise the negation
                    // of that cell's flag.
                    if (levelData.grids[x, y] != 0)
                    {
                        //temporally, keep compatability
                        gameLevel.SetWord(x, y, levelData.grids[x, y] + "", levelData.unlockGrids != null ? !levelData.unlockGrids[x, y] : true);
                    }
                }
            }
        }
        var chineseNumStr = ToChineseNum(level + 1);
        levelLabelInTarget.text = chineseNumStr;
        // Example: level 11 gives ToChineseNum(12) = "十二", so the label reads "第十二章".
        levelLabel.text = "第" + chineseNumStr + "章";
        playWaitingTime = 3f;
    }

    static string GetScoreText(int score)
    {
        // Pads to six digits, so 42 becomes "000042". Longer scores keep only their last six
        // digits: 1234567 becomes "234567".
        string str = "000000" + score;
        return str.Substring(str.Length - 6);
    }

    static void LoadLevel(int level)
    {
        GameManager.level = level;
        SceneManager.LoadScene("game");
    }

    public static bool HaveNextLevel()
    {
        // With 30 levels, a next level exists while level is at most 28.
        return (level + 1) < GameSetting.levels.Count;
    }

    static void LoadNextLevel()
    {
        LoadLevel(level + 1);
    }

    static void LoadLevelList()
    {
        SceneManager.LoadScene("levels");
    }

    static void ReloadLevel()
    {
        SceneManager.LoadScene("game");
    }

    static void ReturnHome()
    {
        SceneManager.LoadScene("home");
    }

    void Update()
    {
        UpdateTouch();
    }

    IEnumerator StartGame(float waitSecond)
    {
        // Play waits until the opening animation's time has passed.
        yield return new WaitForSeconds(waitSecond);

        // Only the first normal level runs the tutorial. It passes false to init and calls
        // gameLevel.play, and unlocks the "tutorial" achievement, once the tutorial reports it has
        // finished. Every other level only calls init(true).
        if (level == 0 && !isSpecial)
        {
            gameLevel.init(false);
            tutorialManager.onTutorialFinish = () =>
            {
                Achievements.UnlockAchievement("tutorial");
                gameLevel.play();
            };
            tutorialManager.TutorialStart();
        }
        else
        {
            gameLevel.init(true);
        }
    }

    /// <summary>
    /// Digit 0 maps to an empty string. The digit must be 0–9.
    /// </summary>
    static string ToChineseDigit(int digit)
    {
        string[] arrZh = new string[] { "", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        return arrZh[digit];
    }

    public static string ToChineseNum(int num)
    {
        // Zero is handled first, because the digit table maps 0 to an empty string.
        if (num == 0) return "零";

        string[] arrWeight = new string[] { "", "十", "百", "千", "万" };
        int length = num.ToString().Length;
        char[] arrNums = num.ToString().ToCharArray();
        string str = "";
        // 10 to 19 drop the leading 一: 10 gives "十" and 15 gives "十五".
        if (num >= 10 && num < 20)
        {
            return "十" + ToChineseDigit(num - 10);
        }
        // Each digit is written with its place weight. Zeros become 零 except trailing zeros and
        // all but the last zero of a run. Example: 105 becomes "一百零五", 100 becomes "一百", and 1001
        // becomes "一千零一". Numbers of six or more digits send the digits down to the 万 place
        // through the first branch.
        for (int i = 1; i <= length; i++)
        {
            if (length > 5 && i < (length - 3))
            {
                if (i == length - 4)
                {
                    str += arrNums[i - 1] == '0' ? "" : ToChineseDigit(arrNums[i - 1] - '0');
                    str += "万";
                    continue;
                }
                if ((i > 1 && arrNums[i - 2] == '0' && arrNums[i - 1] == '0' || (arrNums[i - 1] == '0' && arrNums[length - 5] == '0' && arrNums[i] == '0')))
                {
                    str += "";
                    continue;
                }
                str += ((arrNums[i - 1] == '0' && arrNums[length - 5] != '0') || (arrNums[i] != '0' && arrNums[i - 1] == '0')) ? "零" : (ToChineseDigit(arrNums[i - 1] - '0') + arrWeight[length - i - 4]);
                continue;
            }
            else if ((arrNums[i - 1] == '0' && i == length) || (length > i && arrNums[i] == '0' && arrNums[i - 1] == '0'))
            {
                str += "";
            }
            else
            {
                str += arrNums[i - 1] == '0' ? "零" : ToChineseDigit(arrNums[i - 1] - '0') + arrWeight[length - i];
            }
        }
        return str;
    }

}
