/*
 * Reacts to the rider's body parts touching the world. A Finish-tagged trigger ends the run
 * through the controller and menu, while untagged or Ground-tagged colliders have their animation
 * stopped and report a crash. A static flag shared by every instance makes the finish take effect
 * once, and Start resets it.
 */
using System.Collections;
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{
  void Start()
  {
    // The flag is static, so this clears a finish left over from a previous run.
    finish = false;

    //Ignore Collision between parts, so body expanding does not break things
    if (transform.parent.GetComponent<Collider>())
      Physics.IgnoreCollision(GetComponent<Collider>(), transform.parent.GetComponent<Collider>());
  }


  void OnTriggerEnter(Collider collider)
  {
    // After a finish, later contacts are ignored, including ground hits that would otherwise count
    // as a crash.
    if (finish)
      return;

    //if player reaches end checkpoint, send player back to menu
    if (collider.gameObject.tag == "Finish" && Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash)
    {
      finish = true;

      Motorcycle_Controller.Instance.isControllable = false;

      Motorcycle_Controller mc = transform.root.GetComponentInChildren<Motorcycle_Controller>();
      // Freezing the rear wheel's rotation stops it spinning once control has been taken away.
      mc.rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
      
      MenuManager.Instance.Finished();
    }
    else //if player crashes
    if (collider.gameObject.tag == "Untagged" || collider.gameObject.tag == "Ground")
    {
      Animation anim = collider.GetComponent<Animation>();
      if (anim)
        anim.Stop();

      // Checking crash first keeps Crashed from being called again for every further contact after
      // the first crash.
      if (Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash)
      {
        Debug.Log("Crashed with " + collider.gameObject.name);
        Motorcycle_Controller.Instance.Crashed();
      }
    }
  }


  private IEnumerator DisableGUI()
  {
    yield return new WaitForEndOfFrame();

    GameObject g = GameObject.Find("InGameGUI");
    if (g != null)
      g.SetActive(false);
  }


  public static bool finish = false;

  private bool nextLevel;

  public GameObject prefabInGameMenu;
  private GameObject mobilecontrollsmager;
}
