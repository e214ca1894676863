using UnityEngine;

namespace Zenrovan
{
  /// <summary>
  /// IInitializable
  /// </summary>
  public interface IInitializable
  {
    /// <summary>
    /// Gets a value indicating whether this <see cref="Zenrovan.IInitializable"/> is initialized.
    /// </summary>
    /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
    bool Initialized { get; }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    void Initialize();
  }
}
