namespace Zenrovan
{
  /// <summary>
  /// UpdateMethod
  /// </summary>
  public enum UpdateMethod
  {
    /// <summary>
    /// use the standard update
    /// </summary>
    UPDATE,
    /// <summary>
    /// use the physics update
    /// </summary>
    FIXED_UPDATE,
    /// <summary>
    /// use the late update
    /// </summary>
    LATE_UPDATE,
    /// <summary>
    /// do not use an update method
    /// </summary>
    NONE
  }
}
