/*
 * Starts loading the scene at _LevelIndex in the background as soon as the object starts and shows
 * progress as a percentage. It also offers buttons that open store pages in the browser.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
  private IEnumerator  Start()
  {
    AsyncOperation async    = Application.LoadLevelAsync(_LevelIndex);

    while (!async.isDone)
    {
      // Progress is a fraction, so 0.456 is rounded and shown as 46 %.
      _LoadingLabel.text    = "LOADING\n" + Mathf.RoundToInt(async.progress * 100) + " %";
      yield return new WaitForEndOfFrame();
    }

    yield return async;
  }


  /// <summary>
  /// Opens a fixed store page; nothing is passed in from the scene.
  /// </summary>
  public void SOLVINIXButton()
  {
    Application.OpenURL("http://www.appstore.com/ObnoNor");
  }


  public void AppStoreButton()
  {
    Application.OpenURL("http://www.appstore.com/ATVIndustrial");
  }


  public void GooglePlayButton()
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.elvazo.quadbike3d");
  }

  public Text              _LoadingLabel;

  public int               _LevelIndex = 1;
  public string locktoSite = "www.kongregate.com";
}
