namespace Zenrovan
{
  /// <summary>
  /// DeinitializeMethod
  /// </summary>
  public enum DeinitializeMethod
  {
    /// <summary>
    /// Fires during OnDisable()
    /// </summary>
    DISABLE,
    /// <summary>
    /// Fires during OnDestroy()
    /// </summary>
    DESTROY,
    /// <summary>
    /// Does not fire
    /// </summary>
    NONE
  }
}
