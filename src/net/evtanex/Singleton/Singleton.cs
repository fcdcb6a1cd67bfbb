using UnityEngine;

namespace net.evtanex.Singleton
{
  /// <summary>
  /// Gives the elected instance, else the one in the scene, else a new object with one.
  /// </summary>
  public abstract class Singleton<T> : SingletonBase where T : Singleton<T>
  {
    public static T Instance
    {
      get
      {
        if (!_Instance)
          _Instance = Object.FindObjectOfType<T>();
        if (!_Instance)
          _Instance = new GameObject(typeof(T).Name).AddComponent<T>();
        return _Instance;
      }
    }


    public override void Elect()
    {
      _Instance = (T)this;
    }


    private static T _Instance;
  }
}
