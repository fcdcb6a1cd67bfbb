// Stand-in for the Chartboost ad SDK (not Chartboost's code): it shows nothing and prints that the
// more-apps page was asked for.
using UnityEngine;

namespace ChartboostSDK
{
  public class CBLocation
  {
    public static readonly CBLocation Default = new CBLocation();
  }

  public static class Chartboost
  {
    public static void showMoreApps(CBLocation location) => Debug.Log("(Chartboost: more apps page asked for)");
  }
}
