using net.evtanex.Singleton;

using UnityEngine;

namespace net.evtanex.FPSCounter
{
  /// <summary>
  /// Measures the framerate from the frames counted over unscaled time
  /// </summary>
  public class FramerateCounter : Singleton<FramerateCounter>
  {
    void Update()
    {
      _Frames++;
      _Time += Time.unscaledDeltaTime;

      // Averaged over half a second, so a single slow frame doesn't swing the reading.
      if (_Time >= 0.5f)
      {
        currentFrameRate  = _Frames / _Time;
        _Frames           = 0;
        _Time             = 0;
      }
    }


    public float  currentFrameRate;

    private int   _Frames;

    private float _Time;
  }
}
