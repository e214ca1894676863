namespace Zenrovan
{
  /// <summary>
  /// ColliderType
  /// </summary>
  public enum ColliderType
  {
    /// <summary>
    /// is a collider
    /// </summary>
    COLLIDER,
    /// <summary>
    /// is a trigger
    /// </summary>
    TRIGGER
  }
}
