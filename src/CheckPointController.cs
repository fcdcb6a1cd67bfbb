/*
 * Makes this object a checkpoint. When the player enters it during a run that has not crashed, it
 * lights the sign and the flame. It then stores this checkpoint's name and the current level time
 * in PlayerPrefs, keyed by level number, and saves the play time.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour
{
  void Start()
  {
    // Sets the trigger volume to 1 by 100 by 10 units, whatever size it had in the scene.
    GetComponent<BoxCollider>().size   = new Vector3(1, 100, 10);

    _ElectronicRoadSign               = GetComponentInChildren<ElectronicRoadSign.ElectronicRoadSignScript>();
  }


  void OnTriggerEnter(Collider other)
  {
    if (MenuManager.Instance == null || MenuManager.Instance._Crashed)
      return;

    if (other.CompareTag("Player"))
    {
      Activate();    

      PlayerPrefs.SetString("CheckPoint" + MenuManager.Instance._LevelNumber, gameObject.name);
      PlayerPrefs.SetFloat("CheckPointTime" + MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer);
      PlayerPrefs.Save();

      MenuManager.Instance._PlayButton.SavePlayTime();
    }
  }


  public void Activate()
  {
    // The sign and the flame are each optional and are skipped when not assigned.
    if (_ElectronicRoadSign != null)
      _ElectronicRoadSign.MessageText = "check point active";

    if (_Flame != null)
      _Flame.SetActive(true);
  }


  public GameObject                         _Flame;

  public ElectronicRoadSign.ElectronicRoadSignScript  _ElectronicRoadSign;
}
