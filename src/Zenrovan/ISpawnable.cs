/*
 * Hook called on an object when it is spawned.
 */
namespace Zenrovan
{
  /// <summary>
  /// ISpawnable
  /// </summary>
  public interface ISpawnable
  {
    void OnSpawn();
  }
}
