using System;

namespace net.evtanex.AutoQualityChooser
{
  /// <summary>
  /// Variables for customizing settings in the unity inspector
  /// </summary>
  [Serializable]
  public class AutoQualityChooserSettings
  {
    /// <summary>
    /// if true, the Manual Quality Setting script will be disabled if quality is changed manually
    /// </summary>
    public bool   disableAfterManualQualityChange = true;

    /// <summary>
    /// force best quality setting on start
    /// </summary>
    public bool  forceBestQualityOnStart = true;

    /// <summary>
    /// if framerate is lower, quality will decrease
    /// </summary>
    public float minAcceptableFramerate = 20;

    /// <summary>
    /// sets minimum amount of time it takes to decrease quality after initial quality choice
    /// </summary>
    public int   timeBeforeQualityDowngrade = 5;
  }
}
