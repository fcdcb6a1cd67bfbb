// Stand-in for Unity's ad service (UnityEngine.Advertisements, not Unity's): it shows no ad and
// answers at once that the ad was skipped.
using System;

namespace UnityEngine.Advertisements
{
  public enum ShowResult { Failed, Skipped, Finished }

  public class ShowOptions
  {
    public Action<ShowResult> resultCallback;
  }

  public static class Advertisement
  {
    public static void Show(string placementId, ShowOptions options)
    {
      Debug.Log("(ad service: no ad shown)");
      options.resultCallback?.Invoke(ShowResult.Skipped);
    }
  }
}
