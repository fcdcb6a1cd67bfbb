/*
 * Moves the camera to follow a target. It either slides along a spline toward the spline point
 * nearest the target or, in overview mode, fixes the main camera to a set orthographic view. Awake
 * stores the instance in a static field, ResetCamera snaps the camera next to a new target, and
 * LateUpdate then eases position and rotation each frame after movement has run.
 */
using net.evtanex.Singleton;

using UnityEngine;

public class CameraController : MonoBehaviour
{
  void Awake()
  {
    Instance    = this;
    _Transform  = transform;
  }


  public static CameraController  Instance;

  public Transform                target;

  public bool                     isOverview;

  public Spline                   _CameraSpline;


  private Transform _Transform;

  private float distance          = 8.0f;
  private float height            = 5.0f;
  private float heightDamping     = 2.0f;
  private float rotationDamping   = 3.0f;

  public void ResetCamera (Transform t)
  {
    target = t;
    // A Lerp factor of 1 jumps straight to the target position plus the offset (1, 2, -8), and the
    // Slerp below does the same for rotation.
    transform.position = Vector3.Lerp(transform.position, target.position + new Vector3(1, 2, -8), 1.0f);
    Quaternion rotation = Quaternion.LookRotation(target.position + new Vector3(1, 0, 0) - transform.position);
    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1.0f);

  }


  void LateUpdate()
  {
    if (!target)
      return;


    if (isOverview)
    {
      Camera.main.orthographic=true;
      Camera.main.orthographicSize=40;
      Camera.main.farClipPlane=500;
      Camera.main.transform.position=new Vector3(-164.0f,48.4f,-16.2f);
      Camera.main.transform.rotation=Quaternion.Euler(15,77,8);
      return;
    }


    if (_CameraSpline)
    {
      // Finds the parameter of the spline point nearest the target, searched within the 0 to 1
      // range.
      var t             = _CameraSpline.GetClosestPointParam(target.position, 5, 0.0f, 1.0f, 0.01f);
      Vector3 splinePos = _CameraSpline.GetPositionOnSpline(t);

      float distance = Vector3.Distance(splinePos, _Transform.position);

      // The follow rate drops as the gap grows: at distance 0 it is 5 per second, at 1 it is 4,
      // and at 3 or more it is clamped to 2.5.
      _Transform.position = Vector3.Lerp(_Transform.position, splinePos, Time.deltaTime * Mathf.Clamp(5.0f - distance, 2.5f, 5.0f));


      // Aims 2 units ahead of the target along x.
      Quaternion rotation = Quaternion.LookRotation(target.position + new Vector3(2, 0, 0) - _Transform.position);

      _Transform.rotation = Quaternion.Slerp(_Transform.rotation, rotation, Time.deltaTime * 3.0f);
    }
  }
}
