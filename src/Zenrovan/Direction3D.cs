/*
 * Six axis-aligned directions, with UP as the zero default and FORWARD along +Z.
 */
namespace Zenrovan
{
  /// <summary>
  /// Represent the 3 standard directions. 6 degrees of freedom.
  /// </summary>
  public enum Direction3D
  {
    UP, // +Y
    DOWN, // -Y
    LEFT, // -X
    RIGHT, // +X
    FORWARD, // +Z
    BACKWARD // -Z
  }
}
