/*
 * Pushes the parent Rigidbody of a Player-tagged collider along this object's up axis for as long
 * as it stays in the trigger.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
  void OnTriggerStay(Collider other)
  {
    if (other.tag == "Player")
    {
      other.GetComponentInParent<Rigidbody>().AddForce(transform.up * _Strength * Time.deltaTime);
    }
  }


  public float _Strength = 10.0f;
}
