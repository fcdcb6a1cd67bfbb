/*
 * Plays the named clip on this object's Animation backwards, starting from its last frame.
 */
using UnityEngine;

public class AnimationReverser : MonoBehaviour
{
  void Start()
  {
    GetComponent<Animation>()[_ClipName].speed  = -1;
    GetComponent<Animation>()[_ClipName].time   = GetComponent<Animation>()[_ClipName].length;
    GetComponent<Animation>().Play(_ClipName);
  }


  public string _ClipName;
}
