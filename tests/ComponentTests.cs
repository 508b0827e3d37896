using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
  /// <summary>
  /// One player frame. Every pointer or screen change below is followed by exactly one step of this
  /// length.
  /// </summary>
  const float Dt = 1 / 30f;

  // A camera with world units = screen pixels, and a collider at its centre.
  static GameObject Box(float w, float h = 100)
  {
    var cam = new GameObject();
    // A size of 667 makes the view 1334 units tall. Centred at (375, 667), world points match
    // pixels on a 750 x 1334 screen.
    cam.AddComponent<Camera>().orthographicSize = 667;
    var go = new GameObject();
    go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    // The collider shares the camera's centre, so a pointer at (375, 667) always lands on it.
    cam.transform.position = go.transform.position = new Vector3(375, 667, 0);
    return go;
  }

  static GameObject Off()
  {
    var go = new GameObject();
    go.SetActive(false);
    return go;
  }

  // T on an inactive object, wired, then activated so Awake sees its fields.
  static T Wire<T>(System.Action<T> set) where T : Component, new()
  {
    // Adding to an active object would run Awake at once, before set has filled the fields.
    var c = Off().AddComponent<T>();
    set(c);
    c.gameObject.SetActive(true);
    return c;
  }

  static void Ptr(float x, bool held, float y = 667)
  {
    Player.SetPointer(new Vector2(x, y), held);
    // Each pointer change gets its own frame, so a press, a move and a release are never merged.
    Player.Step(Dt);
  }

  static void Tap() { Ptr(375, true); Ptr(375, false); }

  static void Turn(int w, int h) { Player.SetScreen(w, h); Player.Step(Dt); }

  static ColliderToggle Toggle(GameObject go)
  {
    var t = go.AddComponent<ColliderToggle>();
    t.target = go.transform;
    // It starts hidden, so the first tap has to show it.
    t.turnOnShow = Off();
    return t;
  }

  [Fact] // Release inside clicks, also after a move inside, and eases back; leaving first cancels.
  public void ButtonClicks()
  {
    Play.Fresh();
    var go = Box(100);
    var button = go.AddComponent<ColliderButton>();
    button.target = go.transform;
    var clicks = 0;
    button.onClick.AddListener(() => clicks++);
    // A released frame first, so the tap is seen as a fresh press.
    Ptr(375, false); Tap();
    // 410 is still inside the 100-wide collider, which spans 325 to 425.
    Ptr(375, true); Ptr(410, true);
    Program.Wait(0.2f);
    Assert.Equal(0.9f, go.transform.localScale.x);
    Ptr(410, false);
    Program.Wait(0.2f);
    Assert.Equal((2, 1f), (clicks, go.transform.localScale.x));
    // 500 leaves the collider, and coming back to 375 before release does not restore the click.
    Ptr(375, true); Ptr(500, true); Ptr(375, true); Ptr(375, false);
    Assert.Equal(2, clicks);
  }

  [Fact] // Far press snaps, near press keeps its offset; ends clamp; release reports.
  public void SliderDrags()
  {
    Play.Fresh();
    var go = Box(500);
    var s = go.AddComponent<ColliderSlider>();
    s.boxCollider = go.GetComponent<BoxCollider2D>();
    s.sliderBar = new GameObject().transform;
    s.progressBar = new GameObject().AddComponent<SpriteRenderer>();
    s.backgroundBar = new GameObject().AddComponent<SpriteRenderer>();
    var values = new List<float>(); var releases = 0;
    s.onValue = values.Add;
    s.onRelease = () => releases++;
    Ptr(375, true);
    // The bars are half of 480, the same as the reported 0.5.
    Assert.Equal((375f, 240f, 480f), (s.sliderBar.position.x, s.progressBar.size.x, s.backgroundBar.size.x));
    Ptr(475, true); Ptr(700, true); Ptr(0, true);
    // The press at 375 snaps to 0.5. Moving 100 px adds 0.25, so the track is 400 px long, and 700
    // and 0 lie past its ends and clamp.
    Assert.Equal(new[] { 0.5f, 0.75f, 1, 0 }, values);
    Assert.Equal(0, releases);
    Ptr(0, false);
    Assert.Equal(1, releases);
    // 200 is near the handle at 0, so there is no snap. The 100 px move then adds 0.25 to 0.
    Ptr(200, true); Ptr(300, true);
    Assert.Equal(0.25f, s.fill);
  }

  [Fact] // A tap flips isOn and turnOnShow, also with a vertical wobble; sideways cancels.
  public void ToggleFlips()
  {
    Play.Fresh();
    var t = Toggle(Box(200));
    var toggled = new List<bool>();
    t.onToggle = toggled.Add;
    Tap();
    Assert.True(t.isOn && t.turnOnShow.activeInHierarchy);
    // The 33 px vertical move stays inside the 100-high collider and still counts as a tap.
    Ptr(375, true); Ptr(375, true, 700); Ptr(375, false, 700);
    Assert.False(t.isOn || t.turnOnShow.activeInHierarchy);
    // 400 is inside the 200-wide collider, so the cancel comes from the sideways move itself.
    Ptr(375, true); Ptr(400, true); Ptr(400, false);
    Assert.False(t.isOn || t.turnOnShow.activeInHierarchy);
    Assert.Equal(new[] { true, false }, toggled);
  }

  [Fact] // On: full screen at the largest listed mode; off: fullScreen cleared.
  public void ScreenConfigFullScreen()
  {
    Play.Fresh();
    var go = Box(5000, 5000); // under the pointer at any screen size
    Resolution R(int w, int h) => new Resolution { width = w, height = h };
    // The largest mode sits in the middle of the list, so neither the first nor the last is picked
    // by position.
    Player.SetScreen(750, 1334, R(1280, 720), R(1920, 1080), R(1600, 900));
    go.AddComponent<ScreenConfig>().toggle = Toggle(go);
    // A released frame first, so the tap starts from the up state.
    Ptr(375, false); Tap();
    Assert.Equal((true, FullScreenMode.ExclusiveFullScreen, 1920, 1080), (Screen.fullScreen, Screen.fullScreenMode, Screen.width, Screen.height));
    Tap();
    Assert.False(Screen.fullScreen);
  }

  [Fact] // Narrower than 750:1334 grows the size to keep the width; wider keeps the set size.
  public void FitCameraKeepsWidth()
  {
    Play.Fresh();
    var camera = Wire<FitCamera>(f => (f.myCamera = f.gameObject.AddComponent<Camera>()).orthographicSize = 667).myCamera;
    // To keep 750 wide at 750:1500, the size is 375 * 1500 / 750 = 750.
    Turn(750, 1500);
    Assert.Equal(750f, camera.orthographicSize);
    // Landscape is wider than 750:1334, so the set 667 is kept.
    Turn(1334, 750);
    Assert.Equal(667f, camera.orthographicSize);
  }

  [Fact] // Portrait applies the portrait choice; turning to landscape re-applies.
  public void ShowInOrientationTurns()
  {
    Play.Fresh();
    // The target starts hidden, so only the component can have shown it.
    var target = Wire<ShowInOrientation>(o => { o.portrait = true; o.target = Off(); }).target;
    Assert.True(target.activeInHierarchy);
    Turn(1334, 750);
    Assert.False(target.activeInHierarchy);
  }

  [Fact] // On desktop: desktop-only shows, mobile-only hides.
  public void ShowInPlatformOnDesktop()
  {
    Play.Fresh();
    // Each target starts in the opposite state, so both results come from the component.
    var desktop = Wire<ShowInPlatform>(p => { p.desktop = true; p.target = Off(); }).target;
    var mobile = Wire<ShowInPlatform>(p => { p.mobile = true; p.target = new GameObject(); }).target;
    Assert.Equal((true, false), (desktop.activeInHierarchy, mobile.activeInHierarchy));
  }

  [Fact] // Loads track the last scenes, show by the last scene, keep the first singleton.
  public void SceneLoads()
  {
    Play.Fresh();
    // A unique name per run keeps these singletons apart from those of any other test.
    var name = "Singleton" + System.Guid.NewGuid();
    var singletons = new List<GameObject>();
    GameObject shown = null;
    void Singleton() => singletons.Add(Wire<SingletonObject>(s => s.singletonName = name).gameObject);
    Player.AddScene("Main", Singleton);
    Player.AddScene("Game", () =>
    {
      Singleton();
      Wire<ShowWhenLastScene>(s => { s.lastScenes = new[] { GameScene.Main }; s.showObject = shown = Off(); });
    });
    SceneManager.LoadScene("Main");
    Player.Step(Dt);
    GameSceneManager.Load(GameScene.Game);
    // Both values change at Load, before any frame has passed.
    Assert.Equal((GameScene.Main, GameScene.Game), (GameSceneManager.lastScene, GameSceneManager.currentScene));
    Program.Wait(0.1f);
    Assert.True(shown.activeInHierarchy);
    // The second load rebuilds Game and reassigns shown to the new ShowWhenLastScene target.
    GameSceneManager.Load(GameScene.Game);
    // lastScene becomes Game, while lastDifferentScene still holds Main.
    Assert.Equal((GameScene.Game, GameScene.Main, GameScene.Game), (GameSceneManager.lastScene, GameSceneManager.lastDifferentScene, GameSceneManager.currentScene));
    Program.Wait(0.1f);
    Assert.False(shown.activeInHierarchy);
    // A destroyed UnityEngine.Object converts to false. Only the singleton from Main survives both
    // Game loads.
    Assert.Equal(new[] { true, false, false }, singletons.Select(s => (bool)s));
  }

  [Fact] // First firing transition wins, chains; leave before enter; remove the first; foreign throws.
  public void StateMachineTransitions()
  {
    Play.Fresh();
    var m = new GameObject().AddComponent<StateMachine>();
    var log = new List<string>();
    State Make(string n)
    {
      var s = m.CreateState(n, () => log.Add("update " + n));
      s.onEnter = () => log.Add("enter " + n);
      s.onLeave = () => log.Add("leave " + n);
      return s;
    }
    State a = Make("a"), b = Make("b"), c = Make("c"), d = Make("d");
    // Setting current may log. The clear drops that, so the log starts with the update.
    m.current = a;
    log.Clear();
    m.AddTransitions(new (State, State, System.Func<bool>, System.Action)[] {
      (a, b, () => true, () => log.Add("a=>b")), (a, c, () => true, null), (b, c, () => true, null) });
    m.UpdateState();
    // One UpdateState chains through b to c. a=>b is listed before a=>c and wins, and its action
    // runs before leave and enter.
    Assert.Equal(new[] { "update a", "a=>b", "leave a", "enter b", "update b", "leave b", "enter c", "update c" }, log);
    m.AddTransition(c, d, () => true, () => log.Add("first"));
    m.AddTransition(c, d, () => true, () => log.Add("second"));
    m.RemoveTransition(c, d);
    log.Clear();
    m.UpdateState();
    // RemoveTransition drops only the first matching pair, and the one added second stays.
    Assert.Equal(new[] { "update c", "second", "leave c", "enter d", "update d" }, log);
    var x = new GameObject().AddComponent<StateMachine>().CreateState("x");
    // x belongs to another machine.
    Assert.Throws<System.Exception>(() => m.AddTransition(d, x, () => true));
  }

  [Fact] // Each step shows its object for its own time; the last wraps to the first.
  public void TutorialStepsLoop()
  {
    Play.Fresh();
    var batch = new GameObject().AddComponent<TutorialStepBatch>();
    var shows = new[] { Off(), Off() };
    TutorialStepBatch.StepInfo Step(GameObject show, float time)
    {
      var step = batch.gameObject.AddComponent<TutorialStep>();
      step.activeWhenStart = new[] { show };
      return new TutorialStepBatch.StepInfo { step = step, time = time };
    }
    batch.steps = new[] { Step(shows[0], 1), Step(shows[1], 2) };
    void Shown(float seconds, bool first)
    {
      Program.Wait(seconds);
      Assert.Equal(new[] { first, !first }, shows.Select(s => s.activeInHierarchy));
    }
    batch.StepStart();
    // Step one lasts 1 s and step two 2 s. At 1.5 s step two shows, at 2.5 s it still does, and at
    // 3.5 s it has wrapped to step one.
    Shown(Dt, true);
    Shown(1.5f, false);
    Shown(1, false);
    Shown(1, true);
  }

  [Fact] // Five slats from +45 to -45 degrees in even steps.
  public void FanSpreads()
  {
    Play.Fresh();
    var fan = new GameObject().AddComponent<Fan>();
    fan.left = new GameObject().AddComponent<SortingGroup>();
    fan.right = new GameObject().AddComponent<SortingGroup>();
    fan.whiteSide = Off().AddComponent<SortingGroup>();
    fan.darkSide = Off().AddComponent<SortingGroup>();
    fan.handlePivot = new GameObject().transform;
    fan.bambooCount = 3;
    fan.angle = 90;
    Player.Step(Dt);
    // 90 degrees spread over four gaps gives steps of 22.5.
    Assert.Equal(new[] { 45f, 22.5f, 0, -22.5f, -45 }, fan.bamboos.Select(t => t.localRotation.eulerAngles.z));
  }

  [Fact] // Repeated plays reach every listed source and no other.
  public void RandomSoundPlaysAll()
  {
    Play.Fresh();
    var sound = new GameObject().AddComponent<RandomSound>();
    sound.sources = Enumerable.Range(0, 3).Select(i => new GameObject().AddComponent<AudioSource>()).ToArray();
    var other = new GameObject().AddComponent<AudioSource>();
    // 50 plays make missing one of three sources by chance unlikely.
    for (int i = 0; i < 50; i++) sound.Play();
    Assert.All(sound.sources, s => Assert.True(s.isPlaying));
    // A source outside the list must stay silent.
    Assert.False(other.isPlaying);
  }

  [Fact] // Pop-ups interval apart under uiRoot, each gone a second later.
  public void PinyinPopUps()
  {
    Play.Fresh();
    var pm = new GameObject().AddComponent<PinyinManager>();
    pm.uiRoot = (RectTransform)new GameObject("UI", typeof(RectTransform)).transform;
    pm.pinyinPrefab = (RectTransform)Player.Prefab("P", typeof(RectTransform)).transform;
    var inner = new GameObject().transform;
    inner.SetParent(pm.pinyinPrefab);
    new GameObject().AddComponent<Text>().transform.SetParent(inner);
    pm.CreatePinyinShow(new[] { "ni3", "hao3" }, new Vector2(100, 200));
    // The path is Text, then inner, then the prefab instance, then uiRoot.
    Assert.Same(pm.uiRoot, Object.FindObjectsOfType<Text>().Single().transform.parent.parent.parent);
    void Shown(float seconds, params string[] texts)
    {
      Program.Wait(seconds);
      Assert.Equal(texts, Object.FindObjectsOfType<Text>().Select(t => t.text));
    }
    // At 0.2 s only the first exists and at 0.5 s both do. At 1.2 s the first is past its second,
    // and at 1.7 s both are.
    Shown(0.2f, "ni3");
    Shown(0.3f, "ni3", "hao3");
    Shown(0.7f, "hao3");
    Shown(0.5f);
  }

  [Fact] // 6 x 9 active cells, row by row, at girdSize steps from root's local origin.
  public void GridCells()
  {
    Play.Fresh();
    var grid = new GameObject().AddComponent<GridPanel>();
    grid.root = new GameObject().transform;
    grid.root.position = new Vector3(1000, 500, 0);
    grid.gridPrefab = Player.Prefab("Cell");
    grid.gridPrefab.SetActive(false);
    grid.CreateAllGrid();
    // FindObjectsOfType skips inactive objects, so every cell found was activated even though the
    // prefab is inactive.
    var cells = Object.FindObjectsOfType<Transform>().Where(t => t.parent == grid.root).Select(t => (t.localPosition.x, t.localPosition.y));
    // x runs inside y, so the order is row by row. The root's world position of 1000, 500 is left
    // out because local positions are compared.
    Assert.Equal(from y in Enumerable.Range(0, 9) from x in Enumerable.Range(0, 6) select (x * 100f, y * 100f), cells);
  }
}
