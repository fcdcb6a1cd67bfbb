// Stand-in for the InputVCR asset (an input recorder): while recording it notes its object's
// position and rotation each frame, keeps them as a string that can be stored and read back, and
// plays such a recording onto its own object from a given time.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class InputVCR : MonoBehaviour
{
  /// <summary>Seconds of play, counted while recording or playing.</summary>
  public float currentTime;

  private bool _Recording;
  private StringBuilder _Recorded = new StringBuilder();
  private string[] _Frames;
  private int _Next;

  public void Record(float startTime)
  {
    currentTime = startTime;
    _Recorded = new StringBuilder();
    _Recording = true;
    _Frames = null;
  }

  public void Play(string recording, float startTime)
  {
    currentTime = startTime;
    _Frames = recording.Split(';', StringSplitOptions.RemoveEmptyEntries);
    _Next = 0;
    _Recording = false;
  }

  public void Stop()
  {
    _Recording = false;
    _Frames = null;
  }

  public string GetRecording() => _Recorded.ToString();

  void LateUpdate()
  {
    if (!_Recording && _Frames == null)
      return;
    currentTime += Time.deltaTime;
    if (_Recording)
    {
      Vector3 p = transform.position;
      Quaternion r = transform.rotation;
      var values = new[] { currentTime, p.x, p.y, p.z, r.x, r.y, r.z, r.w };
      _Recorded.Append(string.Join(" ", values.Select(v => v.ToString(CultureInfo.InvariantCulture)))).Append(';');
      return;
    }
    // Shows the last frame noted at or before the current time.
    for (; _Next < _Frames.Length; _Next++)
    {
      float[] f = _Frames[_Next].Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
      if (f[0] > currentTime)
        break;
      transform.position = new Vector3(f[1], f[2], f[3]);
      transform.rotation = new Quaternion(f[4], f[5], f[6], f[7]);
    }
  }
}
