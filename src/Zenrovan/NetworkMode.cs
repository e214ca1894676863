using UnityEngine;
namespace Zenrovan
{
  /// <summary>
  /// NetworkMode
  /// </summary>
  public enum NetworkMode
  {
    /// <summary>
    /// is server
    /// </summary>
    SERVER,
    /// <summary>
    /// run local
    /// </summary>
    LOCAL
  }
}
