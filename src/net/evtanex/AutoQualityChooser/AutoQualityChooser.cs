using net.evtanex.FPSCounter;
using net.evtanex.Singleton;

using UnityEngine;

namespace net.evtanex.AutoQualityChooser
{
  /// <summary>
  /// Chooses the quality level from the framerate
  /// </summary>
  public class AutoQualityChooser : Singleton<AutoQualityChooser>
  {
    void Start()
    {
      if (settings.forceBestQualityOnStart)
        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);
    }


    void Update()
    {
      // The framerate has to stay under the minimum for timeBeforeQualityDowngrade seconds, and
      // each downgrade starts that wait again.
      if (Singleton<FramerateCounter>.Instance.currentFrameRate < settings.minAcceptableFramerate)
        _LowTime += Time.unscaledDeltaTime;
      else
        _LowTime = 0;

      if (_LowTime >= settings.timeBeforeQualityDowngrade && QualitySettings.GetQualityLevel() > 0)
      {
        QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() - 1, true);
        _LowTime = 0;
      }
    }


    public AutoQualityChooserSettings settings = new AutoQualityChooserSettings();

    private float _LowTime;
  }
}
