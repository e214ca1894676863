/*
 * Read-only view of current contact: whether touching, where, and which transform.
 */
using UnityEngine;

namespace Zenrovan
{
  public interface IContactControl
  {
    bool Contacting { get; }
    Vector3 ContactPoint { get; }
    Transform Contact { get; }
  }
}
