/*
 * Curve shape choice between linear and exponential; LINEAR is the default.
 */
namespace Zenrovan
{
  /// <summary>
  /// A graph
  /// </summary>
  public enum Graph
  {
    LINEAR,
    EXPONENTIAL
  }
  
}
