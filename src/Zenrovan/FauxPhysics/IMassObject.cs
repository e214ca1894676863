/*
 * Exposes a read-only mass value for faux physics.
 */
namespace Zenrovan.FauxPhysics
{
  public interface IMassObject
  {
    float Mass { get; }
  }
}
