/*
 * Sets its timer to _TimerMax when started and does no per-step work.
 */
using UnityEngine;

public class FlipperController : MonoBehaviour
{
  void Start()
  {
    _Timer  = _TimerMax;
  }


  void FixedUpdate()
  {
  }


  public float  _TimerMax = 3.0f;

  private float _Timer;
}
