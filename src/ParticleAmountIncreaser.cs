using net.evtanex.AutoQualityChooser;
using net.evtanex.FPSCounter;
using net.evtanex.Singleton;

using UnityEngine;

/// <summary>
/// increases the amount of particles the higher the framerate is
/// </summary>
public class ParticleAmountIncreaser : MonoBehaviour
{
  void Start()
  {
    particles               = GetComponent<ParticleSystem>();
    // Emission starts at zero and only grows from here.
    particles.emissionRate  = 0;
  }


  void Update()
  {
    // Grows by 10 per second while the framerate holds the minimum, so it never grows while the
    // quality is being lowered.
    if (Singleton<FramerateCounter>.Instance.currentFrameRate >= Singleton<AutoQualityChooser>.Instance.settings.minAcceptableFramerate)
    {
      particles.emissionRate  += Time.deltaTime * 10;
    }
  }

  private ParticleSystem particles;
}
