// Stand-in for Unity's engine (not Unity): the player loop that a host drives frame by frame, scene
// loading, prefab copies, coroutines and the script messages, found by name as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public sealed class Coroutine
  {
    internal MonoBehaviour _Owner;
    internal IEnumerator _Routine;
    internal string _Name;
    internal object _Wait;
    internal float _Until;
    internal int _Frame;
    internal bool _AtEnd;
  }

  /// <summary>What the host calls to do the editor's and the player's part.</summary>
  public static class Engine
  {
    internal const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static List<GameObject> _Objects = new List<GameObject>();
    internal static List<Object> _ToDestroy = new List<Object>();
    internal static List<Coroutine> _Coroutines = new List<Coroutine>();
    static Dictionary<(Type, string), MethodInfo> _Methods = new Dictionary<(Type, string), MethodInfo>();
    static AsyncOperation _Loading;
    static int _LoadingIndex;

    /// <summary>Scene builders by build index, as the build settings list them.</summary>
    public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

    /// <summary>What Resources.Load finds, by name.</summary>
    public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();

    internal static int frameCount;

    /// <summary>Keeps a built tree as a prefab: it doesn't run and Find doesn't see it.</summary>
    public static GameObject Prefab(GameObject root)
    {
      root._Prefab = true;
      return root;
    }

    internal static List<GameObject> Scene() => _Objects.Where(g => g._InScene).ToList();

    /// <summary>Removes the objects of the scene and builds the scene of that index.</summary>
    public static void OpenScene(int index)
    {
      Scene().ForEach(Kill);
      _Coroutines.Clear();
      Scenes[index]();
    }

    internal static AsyncOperation LoadAsync(int index)
    {
      _LoadingIndex = index;
      return _Loading = new AsyncOperation();
    }

    public static void Frame(float dt = 1 / 30f)
    {
      frameCount++;
      Time.unscaledDeltaTime = dt;
      Time.deltaTime = dt * Time.timeScale;
      Time.time += Time.deltaTime;

      if (_Loading != null)
      {
        var loading = _Loading;
        // Progress rises by a fixed 0.25 per frame, so the scene opens on the fourth frame that
        // advances it, whatever the scene holds, unlike Unity, where progress follows the real
        // load.
        loading.progress = Math.Min(1, loading.progress + 0.25f);
        if (loading.progress >= 1)
        {
          _Loading = null;
          OpenScene(_LoadingIndex);
          loading.isDone = true;
        }
      }

      if (Time.timeScale > 0)
      {
        // FixedUpdate runs once per frame and sees that frame's deltaTime, unlike Unity, which
        // runs it once for each whole Time.fixedDeltaTime step that has passed (possibly none) and
        // gives deltaTime that step there.
        Each("FixedUpdate");
        Physics.Step();
      }
      Each("Update");
      RunCoroutines(false);
      Each("LateUpdate");
      RunCoroutines(true);

      foreach (var o in _ToDestroy.ToArray())
      {
        if (o is GameObject g)
        {
          g.transform._Parent?._Children.Remove(g.transform);
          Kill(g);
        }
        else if (o is Component c)
        {
          c._Destroyed = true;
          c.gameObject._Components.Remove(c);
        }
      }
      _ToDestroy.Clear();
      Input._Last = new HashSet<KeyCode>(Input.Held);
    }

    /// <summary>
    /// The tree is marked destroyed and dropped without OnDisable or OnDestroy being sent, unlike
    /// Unity, which sends both to the scripts of destroyed objects.
    /// </summary>
    static void Kill(GameObject g)
    {
      foreach (var o in g.Tree(false).ToList())
      {
        o._Destroyed = true;
        o._Components.ForEach(c => c._Destroyed = true);
        _Objects.Remove(o);
      }
    }

    internal static List<MonoBehaviour> Behaviours()
    {
      return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<MonoBehaviour>().Where(b => b._Awake).ToList();
    }

    static void Each(string message)
    {
      foreach (var b in Behaviours())
      {
        if (!b || !b.enabled || !b.gameObject.activeInHierarchy)
          continue;
        if (!b._Started)
        {
          b._Started = true;
          Send(b, "Start");
        }
        Send(b, message);
      }
    }

    /// <summary>Calls the script's method of that name, if it has one; what it throws is printed.</summary>
    internal static void Send(Component c, string message, params object[] args)
    {
      var key = (c.GetType(), message);
      if (!_Methods.TryGetValue(key, out var m))
        _Methods[key] = m = c.GetType().GetMethod(message, Instance);
      if (m == null)
        return;
      try
      {
        if (m.Invoke(c, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine)
          StartCoroutine((MonoBehaviour)c, routine, null);
      }
      catch (TargetInvocationException e)
      {
        Debug.Log(e.InnerException);
      }
    }

    internal static void Wake(GameObject g)
    {
      if (!g.activeInHierarchy || !g._InScene)
        return;
      foreach (var c in g._Components.ToArray())
        Wake(c);
      foreach (Transform child in g.transform)
        Wake(child.gameObject);
    }

    /// <summary>Awake the first time the component's object is active in a scene, OnEnable each time.</summary>
    internal static void Wake(Component c)
    {
      if (!(c is MonoBehaviour b) || !c.gameObject.activeInHierarchy || !c.gameObject._InScene)
        return;
      if (!b._Awake)
      {
        b._Awake = true;
        Send(b, "Awake");
      }
      if (b.enabled)
        Send(b, "OnEnable");
    }

    /// <summary>Copies the tree with its components; references inside the tree lead to the copies.</summary>
    internal static GameObject Copy(GameObject original, Action<GameObject> place = null)
    {
      var map = new Dictionary<Object, Object>();
      var copy = CopyTree(original, null, map);
      // Components come from MemberwiseClone, so a List field or an array of non-Object values
      // stays shared between original and copy, unlike Unity, which copies a prefab's serialized
      // lists and arrays.
      foreach (var c in map.Values.OfType<Component>())
        for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
          foreach (var f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
          {
            var v = f.GetValue(c);
            if (v is Object o && map.TryGetValue(o, out var mapped))
              f.SetValue(c, mapped);
            else if (v is Object[] a)
            {
              var b = (Object[])a.Clone();
              for (int i = 0; i < b.Length; i++)
                if (b[i] is not null && map.TryGetValue(b[i], out var e))
                  b[i] = e;
              f.SetValue(c, b);
            }
          }
      place?.Invoke(copy);
      Wake(copy);
      return copy;
    }

    static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
      var g = new GameObject(original.name) { tag = original.tag, _Active = original._Active };
      map[original] = g;
      g._Components.Clear();
      foreach (var c in original._Components)
      {
        var k = (Component)c.Clone();
        k.gameObject = g;
        if (k is MonoBehaviour b)
          b._Awake = b._Started = false;
        if (k is Transform t)
        {
          g.transform = t;
          t._Children = new List<Transform>();
          t._Parent = null;
        }
        g._Components.Add(k);
        map[c] = k;
      }
      g.transform.SetParent(parent, false);
      foreach (Transform child in original.transform)
        CopyTree(child.gameObject, g.transform, map);
      return g;
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
    {
      var c = new Coroutine { _Owner = owner, _Routine = routine, _Name = name };
      _Coroutines.Add(c);
      Step(c, false);
      return c;
    }

    static void Step(Coroutine c, bool atEnd)
    {
      bool more;
      try
      {
        more = c._Routine.MoveNext();
      }
      catch (Exception e)
      {
        Debug.Log(e);
        more = false;
      }
      if (!more)
      {
        _Coroutines.Remove(c);
        return;
      }
      c._Wait = c._Routine.Current;
      c._Frame = frameCount;
      c._AtEnd = atEnd;
      if (c._Wait is WaitForSeconds w)
        c._Until = Time.time + w._Seconds;
    }

    /// <summary>Resumes the coroutines whose wait is over: after Update, or at the end of the frame.</summary>
    static void RunCoroutines(bool atEnd)
    {
      foreach (var c in _Coroutines.ToArray())
      {
        if (!_Coroutines.Contains(c))
          continue;
        if (!c._Owner || !c._Owner.gameObject.activeInHierarchy)
        {
          _Coroutines.Remove(c);
          continue;
        }
        bool ready = c._Wait is WaitForEndOfFrame
          ? atEnd && (c._Frame < frameCount || !c._AtEnd)
          : !atEnd && c._Frame < frameCount && (c._Wait is WaitForSeconds ? Time.time >= c._Until : !(c._Wait is AsyncOperation a) || a.isDone);
        if (ready)
          Step(c, atEnd);
      }
    }
  }
}
