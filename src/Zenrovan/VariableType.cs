/*
 * Type tags used by filters that read and write variables.
 */
namespace Zenrovan
{
  /// <summary>
  /// Defines the VariableType to be used in various filters that get and set variables
  /// </summary>
  public enum VariableType
  {
    /// <summary>
    /// NONE is -1, so BOOL gets 0 and is default(VariableType), followed by INT 1, FLOAT 2 and
    /// STRING 3.
    /// </summary>
    NONE = -1,
    BOOL,
    /// <summary>
    /// int
    /// </summary>
    INT,
    /// <summary>
    /// float
    /// </summary>
    FLOAT,
    /// <summary>
    /// string
    /// </summary>
    STRING,
  }
}
