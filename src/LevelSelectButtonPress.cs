/*
 * Button handlers: one hides the in-game GUI, destroys the motorcycle object and pauses through
 * MenuManager, and the other restarts the level.
 */
using UnityEngine;

public class LevelSelectButtonPress : MonoBehaviour
{
  public void ButtonPress()
  {
    GameObject g = GameObject.Find("InGameGUI");
    if(g != null)
        g.SetActive(false);

    GameObject go = GameObject.Find("Motorcycle");
    if(go != null)
        Destroy(go);

    MenuManager.Instance.PausePressed();
  }


  public void RestartPress()
  {
    MenuManager.Instance.Restart();
  }
}
