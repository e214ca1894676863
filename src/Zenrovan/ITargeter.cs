/*
 * Holds a settable current Target and a way to clear it.
 */
namespace Zenrovan
{
  /// <summary>
  /// ITargeter
  /// </summary>
  public interface ITargeter
  {
    Target OurTarget {get;set;}
    void ClearTarget();
  }
}
