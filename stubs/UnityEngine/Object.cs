// Stand-in for Unity's engine (not Unity): objects, game objects, components and transforms, only
// as far as the game's scripts use them. A destroyed object compares equal to null, as in Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    internal bool _Destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o._Destroyed;
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name;

    internal Object Clone() => (Object)MemberwiseClone();

    /// <summary>Takes effect at the end of the frame.</summary>
    public static void Destroy(Object o) => Engine._ToDestroy.Add(o);

    /// <summary>
    /// Only a GameObject is accepted, and a component throws InvalidCastException, unlike Unity,
    /// which copies the component's object and returns the copied component.
    /// </summary>
    public static Object Instantiate(Object original) => Engine.Copy((GameObject)original);

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      return Engine.Copy((GameObject)original, root =>
      {
        root.transform.position = position;
        root.transform.rotation = rotation;
      });
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>On the active objects of the scene.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object
    {
      return Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<T>().ToArray();
    }
  }

  public sealed class GameObject : Object
  {
    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform { gameObject = this };
      _Components.Add(transform);
      Engine._Objects.Add(this);
    }

    public string tag = "Untagged";

    public Transform transform { get; internal set; }

    internal List<Component> _Components = new List<Component>();
    internal bool _Active = true;
    internal bool _Prefab;

    public bool activeSelf => _Active;

    public bool activeInHierarchy => _Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal bool _InScene => !_Destroyed && !transform.root.gameObject._Prefab;

    /// <summary>
    /// Turning an object off sends no OnDisable, unlike Unity; turning it on wakes the tree as
    /// Unity does.
    /// </summary>
    public void SetActive(bool value)
    {
      if (_Active == value)
        return;
      _Active = value;
      if (value)
        Engine.Wake(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(System.Type type)
    {
      var c = (Component)System.Activator.CreateInstance(type);
      c.gameObject = this;
      _Components.Add(c);
      Engine.Wake(c);
      return c;
    }

    public T GetComponent<T>() => _Components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>Components of the active objects in this tree, this object first.</summary>
    public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g._Components).OfType<T>().ToArray();

    internal IEnumerable<GameObject> Tree(bool activeOnly)
    {
      if (activeOnly && !_Active)
        yield break;
      yield return this;
      foreach (Transform child in transform)
        foreach (var g in child.gameObject.Tree(activeOnly))
          yield return g;
    }

    /// <summary>
    /// The whole name is matched only, unlike Unity's Find, which also takes a path of names joined
    /// by '/'.
    /// </summary>
    public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    /// <summary>
    /// This is a plain field on every Component, and setting it sends no OnEnable or OnDisable,
    /// unlike Unity, where enabled belongs to Behaviour and changing it sends those messages.
    /// </summary>
    public bool enabled = true;

    public bool CompareTag(string t) => gameObject.tag == t;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

    public T GetComponentInParent<T>()
    {
      for (var t = transform; t != null; t = t.parent)
      {
        var c = t.GetComponent<T>();
        if (c != null)
          return c;
      }
      return default;
    }
  }

  public class Behaviour : Component
  {
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool _Awake;
    internal bool _Started;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

    /// <summary>Starts the method of that name; only a coroutine started so can be stopped by name.</summary>
    public Coroutine StartCoroutine(string methodName)
    {
      var routine = (IEnumerator)GetType().GetMethod(methodName, Engine.Instance).Invoke(this, null);
      return Engine.StartCoroutine(this, routine, methodName);
    }

    public void StopCoroutine(string methodName) => Engine._Coroutines.RemoveAll(c => c._Owner == this && c._Name == methodName);
  }

  public class Transform : Component, IEnumerable
  {
    internal List<Transform> _Children = new List<Transform>();
    internal Transform _Parent;

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent => _Parent;

    public Transform root => _Parent == null ? this : _Parent.root;

    public Vector3 position
    {
      get => _Parent == null ? localPosition : _Parent.position + _Parent.rotation * localPosition;
      set => localPosition = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * (value - _Parent.position);
    }

    public Quaternion rotation
    {
      get => _Parent == null ? localRotation : _Parent.rotation * localRotation;
      set => localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value;
    }

    public Vector3 up => rotation * Vector3.up;

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
      Vector3 pos = position;
      Quaternion rot = rotation;
      _Parent?._Children.Remove(this);
      _Parent = p;
      p?._Children.Add(this);
      if (worldPositionStays)
      {
        position = pos;
        rotation = rot;
      }
    }

    public IEnumerator GetEnumerator() => _Children.ToArray().GetEnumerator();
  }
}
