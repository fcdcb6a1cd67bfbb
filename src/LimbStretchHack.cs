using UnityEngine;

public class LimbStretchHack : MonoBehaviour 
{
  public void Start () {
    // Stores the limb's starting local position as its rest pose.
    startPosition = transform.localPosition;
    _Transform    = transform;
  }
    
  public void LateUpdate () {
    // Sets the limb back to its rest pose after the frame has stretched it.
    _Transform.localPosition = startPosition;
  }

  private Vector3   startPosition;

  private Transform _Transform;
}
