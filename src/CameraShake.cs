using UnityEngine;

public class CameraShake : MonoBehaviour
{
  /// <summary>
  /// Shakes the camera by up to amount units each frame for _Duration seconds.
  /// </summary>
  public void DoShake(float amount)
  {
    _Amount = amount;
    _Timer  = _Duration;
  }


  void LateUpdate()
  {
    // Unscaled, so the crash slow-motion doesn't stretch the shake.
    if (_Timer > 0)
    {
      _Timer              -= Time.unscaledDeltaTime;
      transform.position  += Random.insideUnitSphere * _Amount;
    }
  }


  public float  _Duration = 0.5f;

  private float _Amount;

  private float _Timer;
}
