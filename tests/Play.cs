using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the host's scenes with saves of its own, apart from a player's.</summary>
public abstract class Play : IDisposable
{
  readonly string _Prefs = Path.GetTempFileName();

  protected Play()
  {
    PlayerPrefs.Path = _Prefs;
    Time.timeScale = 1;
    AudioListener.volume = 1;
    Input.Held.Clear();
    Idnet.User.Current = null;
    Idnet.PopupAccount = null;
  }

  public void Dispose() => File.Delete(_Prefs);

  protected static MenuManager Menu => MenuManager.Instance;

  protected static Vector3 Rider => Motorcycle_Controller.Instance.body.transform.position;

  protected static void Begin(GameName? gameName = null)
  {
    Game.Start(gameName);
    Game.Wait(0.5f);
  }

  protected static void Do(params string[] commands)
  {
    foreach (var command in commands)
      Game.Command(command);
  }

  /// <summary>Runs frames until the in-game screen is up after GO, for at most 30 seconds.</summary>
  protected static void UntilGo()
  {
    int frames = 0;
    do
      Engine.Frame();
    while ((Menu._LoadScreen.activeSelf || !Menu._GameScreen2.activeSelf) && ++frames < 900);
  }

  /// <summary>Local saves, then level 1 up to GO.</summary>
  protected static void StartLevel()
  {
    Begin();
    Do("LocalSavesButton", "wait 0.5", "level 1");
    UntilGo();
  }
}
