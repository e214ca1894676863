/*
 * Accepts a force vector applied at a given position.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics
{  
  public interface IForceReceiver
  {
    void ApplyForce(Vector3 position, Vector3 force);
  }
}
