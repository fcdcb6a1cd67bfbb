namespace net.evtanex.Singleton
{
  /// <summary>
  /// Subclasses implement Elect to make this instance the one used on access.
  /// </summary>
  public abstract class SingletonBase : UnityEngine.MonoBehaviour
  {
    /// <summary>
    /// Elect this instance as the singleton -- force usage on first access
    /// </summary>
    public abstract void Elect();
  }
}
