/*
 * Gives the motorcycle found above a Player-tagged collider a boost of _Amount when it enters this
 * trigger.
 */
using UnityEngine;

public class Booster : MonoBehaviour
{
  void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Player")
    {
      Motorcycle_Controller mc = other.GetComponentInParent<Motorcycle_Controller>();
      if (mc != null)
      {
        mc.Boost(_Amount);
        Debug.Log("boost");
      }
    }
  }


  public float _Amount  = 1.5f;
}
