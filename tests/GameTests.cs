/*
 * Tests drive the Game scene as a player would, through the Play helpers. Each test calls
 * Play.Fresh first, so it gets a new engine and a prefs folder of its own. Play.Game then sets the
 * static level fields, loads the scene and waits out the opening. After that, Play.Drop taps a
 * column and Play.Word reads a board cell. Program.Wait advances frames before results are
 * checked, and tests run one at a time because they share static singletons such as
 * GameSetting.singleton and LanguageManager.singleton.
 */
using System.Globalization;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>What the game does, through the Game scene as the example program builds it.</summary>
public class GameTests
{
    // Level 1 deals only 木; its targets are 林, then 森 in the one slot.
    [Fact]
    public void RegularLevelIsWonByTapsAndUnlocksTheNext()
    {
        Play.Fresh();
        var manager = Play.Game(1);
        var target = manager.gameLevel.gameTarget;
        // Level index 1 is labelled as the second level, so the shown number is the index plus
        // one.
        Assert.Equal("第二章", manager.levelLabel.text);
        Assert.Equal("LEVEL 2", manager.levelTextMesh_EN.text);
        Assert.Equal("林", target.targetAvailableCharLabels[0].label.text);
        Play.Drop(0);
        Play.Drop(2);
        Play.Drop(1);
        // The third 木 lands in column 1, between the other two, and afterwards only the one in
        // column 2 remains, so the other two were used up by a combination.
        Assert.Null(Play.Word(0, 0));
        Assert.Null(Play.Word(1, 0));
        Assert.Equal("木", Play.Word(2, 0));
        // The target count and label are read after a two-second wait, which gives the target's
        // update time to show.
        Program.Wait(2);
        Assert.Equal("1", target.targetCountLabel.text);
        Assert.Equal("森", target.targetAvailableCharLabels[0].label.text);
        Play.Drop(4);
        Play.Drop(3);
        Assert.Equal(3, manager.gameLevel.score);
        Program.Wait(2);
        Assert.Equal("0", target.targetCountLabel.text);
        Assert.Equal("LevelSucceed", manager.gameLevel.gameUI.animator.state);
        // Winning level index 1 stores 2, the next index, under unlockLevel.
        Assert.Equal(2, FileBasedPrefs.GetInt("unlockLevel", 0));
    }

    [Fact]
    public void TutorialStepsComeBeforePlayOnTheFirstLevel()
    {
        Play.Fresh();
        var manager = Play.Game(0);
        // The first object in each step's activeWhenStart list stands in as that step's visible
        // hint.
        var hints = manager.tutorialManager.tutorialSteps.Select(s => s.activeWhenStart[0]).ToArray();
        Assert.True(hints[0].activeInHierarchy);
        Program.Run(new[] { "key", "escape" });
        Assert.False(hints[0].activeInHierarchy);
        Assert.True(hints[1].activeInHierarchy);
        // Escape only moves to the second hint; the tutorial achievement is set once a drop ends
        // that step.
        Assert.False(SteamUserStats.GetAchievement("tutorial", out var achieved) && achieved);
        Play.Drop(0);
        Assert.False(hints[1].activeInHierarchy);
        Assert.True(SteamUserStats.GetAchievement("tutorial", out achieved) && achieved);
        // The drop that ends the tutorial places no word; only the next drop lands 木 at (0, 0).
        Assert.Null(Play.Word(0, 0));
        Play.Drop(0);
        Assert.Equal("木", Play.Word(0, 0));
    }

    [Fact]
    public void SpecialLevelTakesItsNameAndDataFromTheSpecialList()
    {
        Play.Fresh();
        // With special set, level 0 is read from the special list, and both title meshes show its
        // name.
        var manager = Play.Game(0, special: true);
        Assert.Equal("日月", manager.levelTextMesh.text);
        Assert.Equal("日月", manager.levelTextMesh_EN.text);
        Assert.Equal(new[] { "昌", "明" }, manager.gameLevel.gameTarget.targetAvailableCharLabels.Select(s => s.label.text));
        Assert.Equal(new[] { "日", "月" }, manager.gameLevel.levelStartChars);
        // The level's own recipe: the first word dealt is 日, and 日 + 日 gives 昌.
        manager.gameLevel.SetWord(0, 0, "日", false);
        Play.Drop(1);
        Assert.Equal(1, manager.gameLevel.gameTarget.targetCount);
        Assert.Equal("明", manager.gameLevel.gameTarget.targetAvailableCharLabels[1].label.text);
    }

    [Fact]
    public void GameDataLoadsLevelsReadingsAndALevelsOwnRecipes()
    {
        Play.Fresh();
        // A 0.1 s opening is enough here, because only the loaded data is checked.
        Play.Game(0, opening: 0.1f);
        var setting = GameSetting.singleton;
        Assert.Equal(3, setting.levelCount);
        Assert.Equal(new[] { "日月" }, setting.specialLevelNames);
        Assert.Equal(new[] { "木4", "火2", "人2", "日1" }, setting.getLevel(2, false).chars.Select(c => c._char + c.weight));
        Assert.Equal(new[] { "mù" }, setting.getPinyin("木"));
        Assert.Empty(setting.getPinyin("x"));
        // With three levels, index 3 returns the same object as index 0.
        Assert.Same(setting.getLevel(0, false), setting.getLevel(3, false));
        setting.LoadLevelComb(setting.getLevel(0, true));
        Assert.Contains(setting.getCharacter("日").combTo, c => c._char._char == "昌");
        // Loading level 1's recipes replaces the special level's, so 昌 no longer appears under 日.
        setting.LoadLevelComb(setting.getLevel(1, false));
        Assert.Equal(new[] { "明" }, setting.getCharacter("日").combTo.Select(c => c._char._char));
    }

    [Fact]
    public void LanguageStartsFromTheMachineAndIsKeptAcrossARestart()
    {
        // The machine culture is restored in finally so later tests see it unchanged.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            var data = Play.Fresh();
            var manager = Play.Game(1, opening: 0.1f);
            Assert.Equal(SystemLanguage.ChineseTraditional, LanguageManager.singleton.language);
            // The title has no Traditional version: the Simplified one stands in.
            Assert.True(manager.levelTextMesh.gameObject.activeInHierarchy);
            Assert.False(manager.levelTextMesh_EN.gameObject.activeInHierarchy);
            LanguageManager.singleton.language = SystemLanguage.English;
            Assert.False(manager.levelTextMesh.gameObject.activeInHierarchy);
            Assert.True(manager.levelTextMesh_EN.gameObject.activeInHierarchy);
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            // Passing the same data folder simulates a restart, and the English choice saved at
            // runtime outlasts the zh-CN culture.
            Play.Fresh(data);
            manager = Play.Game(1, opening: 0.1f);
            Assert.Equal(SystemLanguage.English, LanguageManager.singleton.language);
            Assert.True(manager.levelTextMesh_EN.gameObject.activeInHierarchy);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void WordsCombineOnlyWithTheirIngredientsAmongUnlockedNeighbours()
    {
        Play.Fresh();
        var level = Play.Game(1).gameLevel;
        // The final true places 木 locked, so the dropped 木 stands beside it at (1, 0) without
        // combining.
        level.SetWord(0, 0, "木", true);
        Play.Drop(1);
        Assert.Equal("木", Play.Word(0, 0));
        Assert.Equal("木", Play.Word(1, 0));
        level.SetWord(3, 0, "人", false);
        // The unlocked 人 and the 木 dropped next to it combine into 休 in the dropped word's column,
        // scoring 1.
        Play.Drop(4);
        Assert.Null(Play.Word(3, 0));
        Assert.Equal("休", Play.Word(4, 0));
        Assert.Equal(1, level.score);
    }

    [Fact]
    public void ResultsChainWordsFallAndAFullColumnRefusesTheDrop()
    {
        Play.Fresh();
        var level = Play.Game(1).gameLevel;
        level.gameTarget.ResetTarget("森林", 2, 1);
        level.SetWord(2, 0, "木", false);
        level.SetWord(4, 0, "木", false);
        level.SetWord(4, 1, "火", false);
        // 木 + 木 gives 林, no target, which with the other 木 gives 森.
        Play.Drop(3);
        Assert.Equal(1, level.gameTarget.targetCount);
        // After a restart the fitted slot still draws the next target.
        Program.Wait(2);
        Assert.Equal("林", level.gameTarget.targetAvailableCharLabels[0].label.text);
        // Both 木 are gone after the chain, and 火 has fallen from (4, 1) to (4, 0).
        Assert.Null(Play.Word(2, 0));
        Assert.Null(Play.Word(3, 0));
        Assert.Equal("火", Play.Word(4, 0));
        for (int y = 0; y < GameSetting.height; y++)
        {
            level.SetWord(0, y, "人", true);
        }
        Play.Drop(0);
        // With column 0 filled by locked 人, the dropped 木 stays on the spawn row.
        Assert.Equal("木", Play.Word(0, 9));
    }
}
