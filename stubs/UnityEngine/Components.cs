// Stand-in for Unity's engine (not Unity): colliders, rigidbodies and a plain physics step (moves by
// velocity, no gravity, no collision response, trigger messages from overlapping boxes), and the
// animation, particle, camera, audio and quality parts the scripts touch, with nothing rendered or
// heard: a played sound prints its clip's name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Collider : Component
  {
    public bool isTrigger;

    internal virtual void Bounds(out Vector3 min, out Vector3 max) => min = max = transform.position;
  }

  public class BoxCollider : Collider
  {
    public Vector3 size = Vector3.one;
    public Vector3 center;

    /// <summary>The world-space box around the turned box.</summary>
    internal override void Bounds(out Vector3 min, out Vector3 max)
    {
      min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
      max = -min;
      for (int i = 0; i < 8; i++)
      {
        var corner = Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
        Vector3 p = transform.position + transform.rotation * (center + corner);
        min = Vector3.Min(min, p);
        max = Vector3.Max(max, p);
      }
    }
  }

  public class Rigidbody : Component
  {
    public Vector3 velocity;
    /// <summary>Radians a second, as in Unity.</summary>
    public Vector3 angularVelocity;
    public bool freezeRotation;

    /// <summary>A force for one step on a mass of 1.</summary>
    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
  }

  public static class Physics
  {
    static HashSet<(Collider, Collider)> _Ignored = new HashSet<(Collider, Collider)>();
    static HashSet<(Collider, Collider)> _Touching = new HashSet<(Collider, Collider)>();

    /// <summary>
    /// Unity's IgnoreCollision takes a third argument that can turn ignoring off again; here a
    /// pair, once added, stays ignored.
    /// </summary>
    public static void IgnoreCollision(Collider a, Collider b)
    {
      _Ignored.Add((a, b));
      _Ignored.Add((b, a));
    }

    internal static void Step()
    {
      var components = Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g._Components).ToList();
      foreach (var rb in components.OfType<Rigidbody>())
      {
        rb.transform.position += rb.velocity * Time.deltaTime;
        if (!rb.freezeRotation)
          rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (Time.deltaTime * Mathf.Rad2Deg)) * rb.transform.rotation;
      }

      var colliders = components.OfType<Collider>().Where(c => c.enabled).ToList();
      var touching = new HashSet<(Collider, Collider)>();
      for (int i = 0; i < colliders.Count; i++)
        for (int j = i + 1; j < colliders.Count; j++)
        {
          Collider a = colliders[i], b = colliders[j];
          if (!(a.isTrigger || b.isTrigger) || _Ignored.Contains((a, b)) || !(a.GetComponentInParent<Rigidbody>() || b.GetComponentInParent<Rigidbody>()))
            continue;
          a.Bounds(out var aMin, out var aMax);
          b.Bounds(out var bMin, out var bMax);
          if (aMin.x > bMax.x || bMin.x > aMax.x || aMin.y > bMax.y || bMin.y > aMax.y || aMin.z > bMax.z || bMin.z > aMax.z)
            continue;
          touching.Add((a, b));
          // Only Enter and Stay are sent: a pair that stops touching just drops out of the set,
          // with no OnTriggerExit as Unity sends.
          string message = _Touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
          foreach (var script in a.gameObject._Components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
            Engine.Send(script, message, b);
          foreach (var script in b.gameObject._Components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
            Engine.Send(script, message, a);
        }
      _Touching = touching;
    }
  }

  public class AnimationState
  {
    public float speed = 1;
    public float time;
    public float length = 1;
  }

  public class Animation : Behaviour
  {
    Dictionary<string, AnimationState> _States = new Dictionary<string, AnimationState>();

    public bool isPlaying;

    /// <summary>
    /// An unknown clip gets a new state here, where Unity gives null.
    /// </summary>
    public AnimationState this[string clip] => _States.TryGetValue(clip, out var s) ? s : _States[clip] = new AnimationState();

    /// <summary>
    /// The clip name is ignored and nothing plays; isPlaying just turns on.
    /// </summary>
    public void Play(string clip) => isPlaying = true;

    public void Stop() => isPlaying = false;
  }

  public class ParticleSystem : Component
  {
    public float emissionRate;
  }

  public class Camera : Behaviour
  {
    /// <summary>
    /// Any camera found counts here, where Unity takes one tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();

    public bool orthographic;
    public float orthographicSize = 5;
    public float farClipPlane = 1000;
  }

  public class AudioClip : Object
  {
  }

  public static class AudioListener
  {
    public static float volume = 1;
  }

  public class AudioSource : Behaviour
  {
    public float volume = 1;

    public void PlayOneShot(AudioClip clip)
    {
      if (AudioListener.volume > 0)
        Debug.Log("(sound: " + clip.name + ")");
    }
  }

  public class CanvasGroup : Behaviour
  {
    public float alpha = 1;
  }

  public static class QualitySettings
  {
    static int _Level = 3;

    public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

    public static int GetQualityLevel() => _Level;

    public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => _Level = index;
  }
}
