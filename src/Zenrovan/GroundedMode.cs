using UnityEngine;

namespace Zenrovan
{
  /// <summary>
  /// Grounded Mode
  /// </summary>
  public enum GroundedMode
  {
    /// <summary>
    /// Always turns on
    /// </summary>
    ANY,
    /// <summary>
    /// Only works if grounded
    /// </summary>
    GROUNDED,
    /// <summary>
    /// Only works if not grounded
    /// </summary>
    NOT_GROUNDED
  }
}
