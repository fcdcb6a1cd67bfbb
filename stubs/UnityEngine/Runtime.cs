// Stand-in for Unity's engine (not Unity): time, input, the log, saved preferences, resources and
// scene loading, driven by the host through Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
  public static class Time
  {
    /// <summary>The frame's time scaled by timeScale.</summary>
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    /// <summary>Scaled time since the start.</summary>
    public static float time { get; internal set; }
    public static float timeScale = 1;
  }

  public enum KeyCode { None, A, D, R, S, W, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0 }

  public static class Input
  {
    /// <summary>The keys and mouse buttons held this frame; the host sets them.</summary>
    public static HashSet<KeyCode> Held = new HashSet<KeyCode>();
    internal static HashSet<KeyCode> _Last = new HashSet<KeyCode>();

    public static bool anyKey => Held.Count > 0;
    public static bool GetKey(KeyCode key) => Held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => Held.Contains(key) && !_Last.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !Held.Contains(key) && _Last.Contains(key);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
  }

  /// <summary>Kept in a plain file, one "key, kind, value" line each, written by Save.</summary>
  public static class PlayerPrefs
  {
    static string _Path = "playerprefs.txt";
    static Dictionary<string, object> _Values;

    public static string Path
    {
      get => _Path;
      set
      {
        _Path = value;
        _Values = null;
      }
    }

    static Dictionary<string, object> Values
    {
      get
      {
        if (_Values != null)
          return _Values;
        _Values = new Dictionary<string, object>();
        if (File.Exists(_Path))
          foreach (var line in File.ReadAllLines(_Path))
          {
            var p = line.Split('\t', 3);
            _Values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
          }
        return _Values;
      }
    }

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static void DeleteKey(string key) => Values.Remove(key);
    public static void SetInt(string key, int value) => Values[key] = value;
    public static void SetFloat(string key, float value) => Values[key] = value;
    public static void SetString(string key, string value) => Values[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

    /// <summary>
    /// Nothing reaches the file except through Save, unlike Unity, which also writes the
    /// preferences when the application quits.
    /// </summary>
    public static void Save()
    {
      var lines = new List<string>();
      foreach (var kv in Values)
        lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
      File.WriteAllLines(_Path, lines);
    }
  }

  public static class Resources
  {
    public static Object Load(string name) => Engine.Assets.TryGetValue(name, out var o) ? o : null;
  }

  public static class Application
  {
    public static AsyncOperation LoadLevelAsync(int index) => Engine.LoadAsync(index);

    /// <summary>
    /// The address is only logged, unlike Unity, which opens it.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("Opening " + url);
  }

  public class AsyncOperation
  {
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
  }

  public sealed class WaitForSeconds
  {
    internal float _Seconds;

    public WaitForSeconds(float seconds)
    {
      _Seconds = seconds;
    }
  }

  public sealed class WaitForEndOfFrame
  {
  }
}
