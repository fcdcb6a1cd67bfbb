// The host example: it does Unity's part for the game's scripts on the engine stand-in. It builds
// the scenes and prefabs as the editor holds them (blank placeholders, no art), runs frames, turns
// typed commands into input and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ElectronicRoadSign;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Start has to run before Command or Screen, since both look for objects in the scene it opens;
/// Program then alternates one Command with one Screen for each typed line.
/// </summary>
public static class Game
{
  /// <summary>
  /// A thirtieth of a second, so Wait(1) with the default runs 30 frames.
  /// </summary>
  public const float FrameTime = 1 / 30f;

  // The panels, each with what sits on it; the other fields of the menu sit on the canvas itself.
  static readonly string[] Layout =
  {
    "_LoginPanel _UserText2",
    "_MainMenu _TapToStartLabel",
    "_LevelSelect _LevelButtonsContainer _PleaseWaitText _UserText _LogOutButton _HighScoresButton _SoundLabel _ScrollRect _FBButton _MoreGamesButton _Y8Button _IDNetButton",
    "_LoadScreen _LoadingImage",
    "_GameScreen1",
    "_GameScreen2 _TimeLabel _DistanceLabel _LevelLabel",
    "_PausedScreen _PauseInfoLabel _FBButton2 _MoreGamesButton2",
    "_WinScreen _WinLabel",
    "_CrashedScreen _CrashedLabel _CrashedSubScreen _SkipLevel",
    "_CreditsPanel",
    "_BlackListPanel",
  };

  /// <summary>
  /// The first Start builds these and keeps them in static fields, so the menu of every later game
  /// scene gets the same prefabs.
  /// </summary>
  static GameObject _LevelButton, _Moto, _ATV, _MotoGhost, _ATVGhost;

  /// <summary>Registers the scenes and prefabs and opens the loading scene. No name keeps the menu's own.</summary>
  public static void Start(GameName? gameName)
  {
    // Only the first call builds the prefabs and the ten level assets; later calls just register
    // the two scene builders again and reopen scene 0.
    if (_LevelButton == null)
    {
      _LevelButton = Engine.Prefab(Obj("LevelButton"));
      _LevelButton.AddComponent<LevelButtonScript>();
      Obj("LevelButtonText", _LevelButton).AddComponent<Text>();
      _Moto = Rider("Motorbike");
      _ATV = Rider("QuadBike");
      _MotoGhost = Engine.Prefab(Obj("MotorbikeGhost"));
      _MotoGhost.AddComponent<InputVCR>();
      _ATVGhost = Engine.Prefab(Obj("QuadBikeGhost"));
      _ATVGhost.AddComponent<InputVCR>();
      // Ten levels, Level1 to Level10, the same count as each entry of _NumLevels.
      for (int n = 1; n <= 10; n++)
        Engine.Assets["Level" + n] = Level(n);
    }
    Engine.Scenes[0] = LoadingScene;
    // The lambda keeps gameName, so each time scene 1 opens it is rebuilt with the same game
    // choice.
    Engine.Scenes[1] = () => GameScene(gameName);
    Engine.OpenScene(0);
  }

  static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
  {
    var g = new GameObject(name) { tag = tag };
    // SetParent with false keeps the local values, so the x and y set below are relative to the
    // parent; with no parent they are world coordinates.
    g.transform.SetParent(parent?.transform, false);
    g.transform.localPosition = new Vector3(x, y, 0);
    return g;
  }

  static BoxCollider Box(GameObject g, float width, float height, bool trigger = true)
  {
    var box = g.AddComponent<BoxCollider>();
    // Ten units deep, so boxes placed near z 0 overlap in depth and x and y decide whether two
    // touch.
    box.size = new Vector3(width, height, 10);
    box.isTrigger = trigger;
    return box;
  }

  static void LoadingScene()
  {
    var screen = Obj("LoadingScreen").AddComponent<LoadingScreen>();
    screen._LoadingLabel = Obj("LoadingLabel", screen.gameObject).AddComponent<Text>();
  }

  static GameObject Rider(string vehicle)
  {
    var root = Engine.Prefab(Obj("Motorcycle", tag: "Player"));
    var controller = root.AddComponent<Motorcycle_Controller>();
    var body = Obj(vehicle, root, tag: "Player");
    // The body is solid, not a trigger, and the physics step skips pairs with no trigger, so the
    // body never meets the solid ground but does meet the booster, fan, hidden-props, checkpoint
    // and finish triggers.
    Box(body, 1.6f, 0.6f, false);
    controller.body = body.AddComponent<Rigidbody>();
    body.AddComponent<InputVCR>();
    // Motorcycle_Controller reads rearWheel in Awake and body in every FixedUpdate, so both are
    // set here.
    controller.rearWheel = Obj("RearWheel", body, -0.6f, -0.2f).AddComponent<Rigidbody>();
    Obj("FrontWheel", body, 0.6f, -0.2f).AddComponent<Rigidbody>();
    var head = Obj("Head", body, 0, 0.8f);
    // Box sets 0.4 by 0.4 by 10, and replacing size makes the head a 0.4 cube; upright it spans
    // 0.6 to 1.0 above the body's centre, clear of the body's ±0.3, so it reaches the ground's top
    // at y 0 only once the body is turned over far enough.
    Box(head, 0.4f, 0.4f).size = Vector3.one * 0.4f;
    head.AddComponent<BodyTrigger>();
    Obj("Arm", body, 0.3f, 0.4f).AddComponent<LimbStretchHack>();
    return root;
  }

  /// <summary>A flat track along x: booster, fan, hidden props, checkpoint, then the finish.</summary>
  static GameObject Level(int n)
  {
    // Screen lists the names of the Prop-tagged objects below as the track's state.
    var level = Engine.Prefab(Obj("Level" + n, tag: "Level"));
    Obj("StartPosition", level, 0, 0.5f);
    var spline = Obj("CameraSpline", level);
    spline.AddComponent<Spline>();
    // Five points at x -10, 25, 60, 95 and 130, at the camera's starting height and depth (3, -8);
    // in the spline stub t 0.5 gives s 2 and so the third point, x 60, above the checkpoint.
    for (int x = -10; x <= 130; x += 35)
      Obj("SplinePoint", spline).transform.localPosition = new Vector3(x, 3, -8);
    // Centred at x 60 and 200 wide, the ground spans x -40 to 160 with its top at y 0, under the
    // whole spline and the finish at x 100.
    Box(Obj("Ground", level, 60, -0.5f, "Ground"), 200, 1, false);
    Box(Obj("Booster", level, 15, 0, "Booster"), 1, 10).gameObject.AddComponent<Booster>();
    var fan = Obj("Fan", level, 30, 0, "Fan");
    Box(fan, 4, 10);
    fan.AddComponent<FanController>()._Strength = 600;
    var hidden = Obj("HiddenProps", level, 40, 0, "Trigger");
    Box(hidden, 1, 10);
    hidden.AddComponent<ActivateOnTrigger>();
    // Local x 8 and 10 on a parent at x 40 put the ramp at world x 48 and the coins at x 50, y 2.
    Obj("Ramp", hidden, 8, 0, "Prop");
    Obj("Coins", hidden, 10, 2, "Prop");
    var windmill = Obj("Windmill", level, 50, 6);
    windmill.AddComponent<Animation>();
    windmill.AddComponent<AnimationReverser>()._ClipName = "Turn";
    Obj("Flipper", level, 55, 0).AddComponent<FlipperController>();
    // At y -1.5 and 100 high the checkpoint spans y -51.5 to 48.5, so a rider at any height on the
    // track crosses it; the finish below spans y -50 to 50.
    var checkpoint = Obj("CheckPoint1", level, 60, -1.5f, "CheckPoint");
    Box(checkpoint, 1, 100);
    var controller = checkpoint.AddComponent<CheckPointController>();
    controller._Flame = Obj("Flame", checkpoint, 0, 2, "Prop");
    controller._Flame.SetActive(false);
    // Screen reads the text of the first road sign it finds and shows it when it is not empty.
    Obj("RoadSign", checkpoint, 0, 5).AddComponent<ElectronicRoadSignScript>();
    Box(Obj("Finish", level, 100, 0, "Finish"), 1, 100);
    return level;
  }

  static void GameScene(GameName? gameName)
  {
    var camera = Obj("Main Camera", tag: "MainCamera");
    camera.transform.localPosition = new Vector3(0, 3, -8);
    camera.AddComponent<Camera>();
    camera.AddComponent<CameraController>();
    Obj("InGameGUI").AddComponent<LevelSelectButtonPress>();
    var particles = Obj("Particles", null, 100, 5);
    particles.AddComponent<ParticleSystem>();
    particles.AddComponent<ParticleAmountIncreaser>();

    // Filled while inactive, so the menu's Awake finds its fields set.
    var canvas = Obj("Canvas");
    canvas.SetActive(false);
    var menu = canvas.AddComponent<MenuManager>();
    menu._PlayButton = canvas.AddComponent<PlayButton>();
    menu._CameraShake = camera.AddComponent<CameraShake>();
    menu._LevelButtonPrefab = _LevelButton;
    menu._MotoPrefab = _Moto;
    menu._ATVPrefab = _ATV;
    menu._MotoGhostPrefab = _MotoGhost;
    menu._ATVGhostPrefab = _ATVGhost;
    if (gameName.HasValue)
      menu._GameName = gameName.Value;
    menu._SubTitles = new[] { "Beach Motorbike Trials", "Beach Quad Bike Trials" };
    menu._GameVersions = new[] { 1, 2 };
    menu._NumLevels = new[] { 10, 10 };

    // Each entry names a panel field first, then the fields placed under it: "_WinScreen
    // _WinLabel" makes a WinScreen object on the canvas and a WinLabel with a Text under it, and
    // only the login panel is left active.
    foreach (var panel in Layout)
    {
      var names = panel.Split(' ');
      // A name that MenuManager has no public field for gives null here, and Fill then throws.
      var panelObject = Fill(menu, typeof(MenuManager).GetField(names[0]), canvas);
      foreach (var name in names.Skip(1))
        Fill(menu, typeof(MenuManager).GetField(name), panelObject);
      panelObject.SetActive(names[0] == "_LoginPanel");
    }
    // Every public field the layout left empty gets its placeholder straight on the canvas; the
    // prefabs set above and fields of other types, such as arrays and numbers, stay as they are.
    foreach (var field in typeof(MenuManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
      Fill(menu, field, canvas);
    // These lines run after both fill passes, which made the objects and components they touch.
    menu._GameScreen1.AddComponent<CanvasGroup>();
    menu._MusicAudioSource.volume = 0;
    menu._SoundLabel.text = "Sound: On";
    menu._TapToStartLabel.text = "Tap To Start";
    menu._PauseInfoLabel.text = "Paused";
    menu._UserText.text = "Login To\nSave Progress\nOnline";
    menu._UserText2.text = "Progress Saved\nTo Local\nComputer";
    canvas.SetActive(true);
  }

  /// <summary>Gives an empty object, text, image or sound field of the menu a placeholder of its own.</summary>
  static GameObject Fill(MenuManager menu, FieldInfo field, GameObject parent)
  {
    var value = field.GetValue(menu);
    if (value != null)
      return value as GameObject ?? (value as Component)?.gameObject;
    // All leading underscores go: _WinLabel becomes WinLabel.
    string name = field.Name.TrimStart('_');
    if (field.FieldType == typeof(AudioClip))
      field.SetValue(menu, new AudioClip { name = name });
    else if (field.FieldType == typeof(GameObject))
      field.SetValue(menu, Obj(name, parent));
    else if (typeof(Component).IsAssignableFrom(field.FieldType))
      field.SetValue(menu, Obj(name, parent).AddComponent(field.FieldType));
    // A GameObject field returns its object; a newly made component or clip returns null, and a
    // field of any other type stays null.
    return field.GetValue(menu) as GameObject;
  }

  public static void Wait(float seconds, float frameTime = FrameTime)
  {
    // The frame count is seconds over frame time, rounded, and at least one: wait 1 runs 30 frames
    // of 1/30, wait 2 60 runs 120 frames of 1/60, and wait 0 still runs one.
    for (int i = Math.Max(1, (int)Math.Round(seconds / frameTime)); i > 0; i--)
      Engine.Frame(frameTime);
  }

  static void Hold(KeyCode key, float seconds)
  {
    Input.Held.Add(key);
    Wait(seconds);
    Input.Held.Remove(key);
    // The key is down for at least one frame, so press and tap hold it for one frame and let go on
    // the next, where scripts see the release.
    Engine.Frame(FrameTime);
  }

  /// <summary>One typed command: wait S [FPS], tap, hold KEY S, press KEY, level N, signin NAME, or a button's method.</summary>
  public static void Command(string line)
  {
    // Runs of spaces split as one, and a blank line does nothing.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
      return;
    switch (words[0])
    {
      case "wait":
        // A missing seconds word throws IndexOutOfRangeException, which Program prints before
        // going on.
        Wait(Number(words[1]), words.Length > 2 ? 1 / Number(words[2]) : FrameTime);
        break;
      case "tap":
        Hold(KeyCode.Mouse0, 0);
        break;
      case "hold":
        // Key names ignore case, so hold rightarrow 2 matches RightArrow.
        Hold(Enum.Parse<KeyCode>(words[1], true), Number(words[2]));
        break;
      case "press":
        Hold(Enum.Parse<KeyCode>(words[1], true), 0);
        break;
      case "level":
        // Levels count from 1 in the order FindObjectsOfType gives the buttons; a number past the
        // last throws.
        Object.FindObjectsOfType<LevelButtonScript>()[int.Parse(words[1]) - 1].LoadLevel();
        break;
      case "signin":
        // This signs nobody in: the Idnet stub's next Login takes this name and clears it.
        Idnet.PopupAccount = words[1];
        break;
      default:
        // Any other word is a method name and must match its case, as in StartPlay.
        Click(words[0]);
        break;
    }
  }

  static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

  /// <summary>Calls the game's public method of that name on the first object shown that has it, as a button would.</summary>
  static void Click(string method)
  {
    foreach (var script in Object.FindObjectsOfType<MonoBehaviour>())
    {
      // Only public instance methods that take no arguments, the kind a button calls.
      var m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
      // Methods declared in an engine type rather than in the game's assembly, the one holding
      // MenuManager, don't count.
      if (m == null || m.DeclaringType.Assembly != typeof(MenuManager).Assembly)
        continue;
      try
      {
        m.Invoke(script, null);
      }
      catch (TargetInvocationException e)
      {
        // An exception from the method is logged unwrapped, and the search still ends with this
        // object.
        Debug.Log(e.InnerException);
      }
      return;
    }
    Console.WriteLine("Nothing shown answers to " + method);
  }

  /// <summary>The panels and texts shown, where the rider, the ghost and the camera are, and the track's state.</summary>
  public static string Screen()
  {
    var s = new StringBuilder();
    var menu = MenuManager.Instance;
    if (menu)
      s.AppendLine("shown: " + string.Join(" ", typeof(MenuManager).GetFields(BindingFlags.Public | BindingFlags.Instance)
        .Where(f => f.FieldType == typeof(GameObject) && !f.Name.EndsWith("Prefab"))
        .Select(f => (GameObject)f.GetValue(menu)).Where(g => g && g.activeInHierarchy).Select(g => g.name)));
    // Every Text that has text, with its line breaks shown as " / ".
    foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
      s.AppendLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
    var places = new StringBuilder();
    if (Motorcycle_Controller.Instance)
      places.Append("rider " + Motorcycle_Controller.Instance.body.transform.position + "  ");
    // The ghost is looked up by the name of the playback prefab, so only an object under that
    // exact name counts.
    var ghost = menu ? GameObject.Find(menu._PlayButton.playbackCharacterPrefab.name) : null;
    if (ghost)
      places.Append("ghost " + ghost.transform.position + "  ");
    if (Camera.main)
      places.Append("camera " + Camera.main.transform.position);
    if (places.Length > 0)
      s.AppendLine(places.ToString());
    var props = GameObject.FindGameObjectsWithTag("Prop").Select(g => g.name).ToList();
    var sign = Object.FindObjectOfType<ElectronicRoadSignScript>();
    if (sign && sign.MessageText != "")
      props.Add("sign \"" + sign.MessageText + "\"");
    if (props.Count > 0)
      s.AppendLine("track: " + string.Join(", ", props));
    var particles = Object.FindObjectOfType<ParticleSystem>();
    if (particles)
      s.AppendLine("quality " + QualitySettings.names[QualitySettings.GetQualityLevel()] + ", particles " + Mathf.RoundToInt(particles.emissionRate));
    return s.ToString();
  }
}
