/*
 * Four directions in a plane; UP is the zero default.
 */
namespace Zenrovan
{
  /// <summary>
  /// Represent the 2D directions.
  /// </summary>
  public enum Direction2D
  {
    UP, // +Y
    DOWN, // -Y
    LEFT, // -X
    RIGHT // +X
  }
}
