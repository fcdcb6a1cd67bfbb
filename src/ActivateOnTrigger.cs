/*
 * Hides all child objects when enabled and shows them again the first time an object tagged Player
 * enters this trigger.
 */
using UnityEngine;

public class ActivateOnTrigger : MonoBehaviour
{
  void OnEnable()
  {
    // The array also holds this object's own Transform, which both loops skip so the trigger
    // itself stays active.
    _ObjectsToEnable = gameObject.GetComponentsInChildren<Transform>();
    foreach(Transform t in _ObjectsToEnable)
    {
      if (t != transform)
        t.gameObject.SetActive(false);
    }
  }


  void OnTriggerEnter(Collider other)
  {
    if (_HasTriggered)
      return;

    if (other.tag == "Player")
    {
      _HasTriggered = true;
      foreach(Transform t in _ObjectsToEnable)
      {
        if (t != transform)
          t.gameObject.SetActive(true);
      }
    }
  }


  public Transform[] _ObjectsToEnable;


  private bool _HasTriggered  = false;
}
