/*
 * Labels a level-select button as locked or playable, based on the highest unlocked level stored
 * in PlayerPrefs. The label also shows the saved best time when one exists, and pressing the
 * button loads the level only while it is unlocked. A second routine adds a best time from an
 * online user record, given in milliseconds, to the same label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonScript : MonoBehaviour
{
  public void SetLevelNumber(int levelNumber)
  {
    _Text       = GetComponentInChildren<Text>();

    LevelNumber = levelNumber;
    LevelLocked = true;

    // Levels up to and including levelMax are open. With no stored key GetInt returns 0, so any
    // level above 0 stays locked.
    if(LevelNumber <= PlayerPrefs.GetInt("levelMax"))
      LevelLocked = false;
    
    if (!LevelLocked)
    {
      _Text.text = "Level " + LevelNumber;
      _Text.color = Color.white;

      if (PlayerPrefs.HasKey("best" + LevelNumber))
      {
        var time = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("best" + LevelNumber));
        // For 83.456 seconds this gives 01:23:45, showing minutes, seconds and then hundredths of
        // a second.
        _Text.text += " - " + string.Format ("{0:D2}:{1:D2}:{2:D2}", time.Minutes, time.Seconds, time.Milliseconds / 10);
        _Text.color = Color.cyan;
      }
      else
      {
        _Text.text += " - No Score";
      }
    }
    else
    {
      _Text.text    = "Level " + LevelNumber + " - Locked";
      _Text.color   = Color.red;
    }
  }


  private void GetBestScoreCallback(Exception exception)
  {
    if(exception == null)
    { 
      if (Idnet.User.Current.BestScore > 0)
      {
        // The score is in milliseconds, so 83456 becomes 83.456 seconds.
        TimeSpan time = TimeSpan.FromSeconds(Idnet.User.Current.BestScore / 1000f);

        // Skips writing when _Text was never set by SetLevelNumber or has since been destroyed.
        if(_Text)
        {
          _Text.text += " - " + string.Format ("{0:D2}:{1:D2}:{2:D2}", time.Minutes, time.Seconds, time.Milliseconds / 10);
          _Text.color = Color.cyan;
        }
      }
      else
      {
        if (_Text)
          _Text.text += " - No Score";
      }
    }
    else
    {
      if (_Text)
        _Text.text += " - No Score";
    }
  }


  public void LoadLevel()
  {
    // The click sound plays even when the level is locked.
    MenuManager.Instance.PlayButtonSound();

    if(!LevelLocked)
      MenuManager.Instance.LoadLevel(LevelNumber);
  }


  public int LevelNumber;

  private Text _Text;

  private bool LevelLocked = true;
}
