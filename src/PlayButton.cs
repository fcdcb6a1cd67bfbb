using UnityEngine;

/// <summary>
/// The ghost: records the rider's run from GO and replays the last stored run beside it. A run
/// that starts at a checkpoint records and replays from the play time saved there.
/// </summary>
public class PlayButton : MonoBehaviour
{
  public void StartRecording()
  {
    _Recorder = Motorcycle_Controller.Instance.body.GetComponent<InputVCR>();
    _Recorder.Record(PlayerPrefs.GetFloat("currentTime"));
  }


  /// <summary>
  /// Stores the run recorded so far under "recording" and removes the ghost.
  /// </summary>
  public void StopRecording()
  {
    if (_Ghost)
      Destroy(_Ghost);

    if (!_Recorder)
      return;

    _Recorder.Stop();
    PlayerPrefs.SetString("recording", _Recorder.GetRecording());
    PlayerPrefs.Save();
    _Recorder = null;
  }


  public void StartPlay()
  {
    if (_Ghost)
      Destroy(_Ghost);

    if (!PlayerPrefs.HasKey("recording"))
      return;

    _Ghost = (GameObject)Instantiate(playbackCharacterPrefab.gameObject);
    _Ghost.GetComponent<InputVCR>().Play(PlayerPrefs.GetString("recording"), PlayerPrefs.GetFloat("currentTime"));
  }


  /// <summary>
  /// Called at a checkpoint: the play time reached there is kept under "currentTime".
  /// </summary>
  public void SavePlayTime()
  {
    if (!_Recorder)
      return;

    PlayerPrefs.SetFloat("currentTime", _Recorder.currentTime);
    PlayerPrefs.Save();
  }


  public InputVCR     playbackCharacterPrefab;

  private InputVCR    _Recorder;

  private GameObject  _Ghost;
}
