/*
 * Creates the Game scene's objects in code and links their fields to one another. Root makes each
 * top-level object inactive and records it in roots. Node and Label hang everything else beneath
 * those roots, so no component wakes while its fields are still being set. The final loop
 * activates the roots in creation order, and each Build call starts a fresh roots list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Game scene in code, as the scene file would hold it: each root is wired while
/// inactive, then all are activated in order. Art is left blank.
/// </summary>
public static class GameSceneBuilder
{
    /// <summary>
    /// One simulated frame is 1/30 s, and Program steps the player by this amount, so 30 steps make
    /// one second.
    /// </summary>
    public const float FrameTime = 1 / 30f;
    /// <summary>
    /// This is the world position of board cell (0, 0), since the Game root sits at the origin.
    /// GameLevel measures touch columns from this point.
    /// </summary>
    public const float BoardX = 125;
    public const float BoardY = 250;

    /// <summary>
    /// Holds the objects Root made during the current Build, in creation order, for activation at
    /// the end.
    /// </summary>
    static List<GameObject> roots;

    public static void Build()
    {
        roots = new List<GameObject>();
        var camera = Root("Main Camera").AddComponent<Camera>();
        // Half the view height is 667 world units and the camera sits at y 667, so the view spans
        // world y 0 to 1334 and the positions below use that frame.
        camera.orthographicSize = 667;
        camera.transform.position = new Vector3(375, 667, -10);
        camera.gameObject.AddComponent<FitCamera>().myCamera = camera;

        // Each asset is read from disk and assigned while GameSetting's object is still inactive.
        var setting = Root("GameSetting").AddComponent<GameSetting>();
        setting.colorsAsset = Asset("colors");
        setting.pinyinAsset = Asset("pinyin");
        setting.combAsset = Asset("comb");
        setting.levelsAsset = Asset("levels");
        setting.specialLevelsAsset = Asset("specialLevels");
        Root("LanguageManager").AddComponent<LanguageManager>();

        // Everything in the game hierarchy is parented under this root, so it stays inactive until
        // the final loop.
        var scene = Root("Game").transform;
        var manager = Node("GameManager", scene, 0, 0).AddComponent<GameManager>();
        manager.levelTextMesh = Node("Title", scene, 375, 1290).AddComponent<TextMeshPro>();
        manager.levelTextMesh_EN = Node("Title_EN", scene, 375, 1290).AddComponent<TextMeshPro>();
        var byLanguage = Node("Title Language", scene, 0, 0).AddComponent<ActiveByLanguage>();
        byLanguage.ChineseSimplified = manager.levelTextMesh.gameObject;
        byLanguage.English = manager.levelTextMesh_EN.gameObject;
        manager.levelLabel = Label("LevelLabel", scene, 90, 1230);
        manager.levelLabelInTarget = Label("LevelLabelInTarget", scene, 90, 130);
        manager.nextWord = Label("NextWord", scene, 660, 1230);
        manager.nextWordPinyin = Label("NextWordPinyin", scene, 660, 1190);
        manager.openingAnimation = Node("OpeningAnimation", scene, 375, 667);

        var level = Node("GameLevel", scene, 0, 0).AddComponent<GameLevel>();
        manager.gameLevel = level;
        level.gameManager = manager;
        level.gridPanel = level.gameObject.AddComponent<GridPanel>();
        // GameLevel parents every word it creates under this board node.
        level.gridPanel.root = Node("Board", scene, BoardX, BoardY).transform;
        level.gridPanel.gridPrefab = Player.Prefab("Grid");
        level.gridPanel.blockGridPrefab = Player.Prefab("BlockGrid");
        level.wordPrefab = Player.Prefab("Word").AddComponent<WordObject>();
        level.wordPrefab.label = Label("Text", level.wordPrefab.transform, 0, 0);
        level.wordPrefab.textCenter = level.wordPrefab.label.transform;

        var pinyin = Node("PinyinManager", scene, 0, 0).AddComponent<PinyinManager>();
        level.pinyinManager = manager.pinyinManager = pinyin;
        pinyin.uiRoot = new GameObject("UI", typeof(RectTransform)).GetComponent<RectTransform>();
        pinyin.uiRoot.parent = scene;
        pinyin.pinyinPrefab = Player.Prefab("Pinyin", typeof(RectTransform)).GetComponent<RectTransform>();
        Node("Text", Node("Bubble", pinyin.pinyinPrefab, 0, 0).transform, 0, 60).AddComponent<Text>();

        level.gameUI = Node("GameUI", scene, 0, 0).AddComponent<GameUI>();
        level.gameUI.animator = level.gameUI.gameObject.AddComponent<Animator>();

        var target = Node("GameTarget", scene, 0, 0).AddComponent<GameTarget>();
        level.gameTarget = target;
        target.targetCountLabel = Label("TargetCount", scene, 660, 150);
        target.lastTargetCountLabel = Label("LastTargetCount", scene, 660, 110);
        target.UpdateRemainCountAnimator = target.targetCountLabel.gameObject.AddComponent<Animator>();
        var particle = Player.Prefab("FitParticle").AddComponent<ParticleSystem>();
        particle.gameObject.AddComponent<Animator>();
        var burst = Player.Prefab("FitBurst").AddComponent<ParticleSystem>();
        // Two target slots go on the y = 130 row, i = 0 at x 300 and i = 1 at x 450. Both share
        // one particle prefab and one burst prefab.
        for (int i = 0; i < 2; i++)
        {
            var slot = Node("Target" + i, scene, 300 + 150 * i, 130).AddComponent<TargetText>();
            slot.enabled = false;
            slot.label = Label("Label", slot.transform, 0, 0);
            slot.pinyinLabel = Label("Pinyin", slot.transform, 0, 50);
            slot.textAnimation = slot.gameObject.AddComponent<Animator>();
            // Each slot's animator gets a FitWordTarget clip that sends OnShowNextWord to the
            // slot's components at 0.5 s.
            Player.AddClip(slot.textAnimation, "FitWordTarget", 0.5f, (0.5f, "OnShowNextWord"));
            slot.fitParticlePrefab = particle;
            slot.fitBurstPrefab = burst;
            slot.fitBurstSound = slot.gameObject.AddComponent<AudioSource>();
            target.targetAvailableCharLabels.Add(slot);
        }

        var tutorial = Node("Tutorial", scene, 0, 0).AddComponent<TutorialManager>();
        tutorial.enabled = false;
        manager.tutorialManager = tutorial;
        // Each of the two steps owns one hidden hint label, which it lists in activeWhenStart.
        tutorial.tutorialSteps = new[] { Step(tutorial, "木 + 木 = 林"), Step(tutorial, "拖动，松开落下") };

        // Activation follows creation order, so the camera, settings and language manager are
        // enabled before the Game hierarchy.
        foreach (var root in roots)
        {
            root.SetActive(true);
        }
    }

    static TutorialStep Step(TutorialManager tutorial, string hint)
    {
        var step = Node("Step", tutorial.transform, 0, 0).AddComponent<TutorialStep>();
        var label = Label("Hint", step.transform, 375, 700, hint);
        label.gameObject.SetActive(false);
        step.activeWhenStart = new[] { label.gameObject };
        return step;
    }

    /// <summary>
    /// Reads data/NAME.json under the program's base directory, so "levels" gives data/levels.json.
    /// A missing file throws.
    /// </summary>
    static TextAsset Asset(string name)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name + ".json")));
    }

    /// <summary>
    /// The root is created inactive and recorded so Build can activate it after all references are
    /// set.
    /// </summary>
    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    static GameObject Node(string name, Transform parent, float x, float y)
    {
        var node = new GameObject(name);
        // The parent is set before localPosition so the position is taken relative to the parent,
        // with z left at 0.
        node.transform.parent = parent;
        node.transform.localPosition = new Vector2(x, y);
        return node;
    }

    static TextMesh Label(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Node(name, parent, x, y).AddComponent<TextMesh>();
        label.text = text;
        return label;
    }
}
