namespace Zenrovan
{
  /// <summary>
  /// Numeric comparison modes
  /// </summary>
  public enum ComparisonMode
  {
    // A==B
    EQUALS,
    // A>B
    GREATER_THAN,
    // A<B
    LESS_THAN
  }
}
