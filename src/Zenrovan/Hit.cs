/*
 * Callback type that receives a single raycast hit, passed as a struct copy.
 */
using UnityEngine;

namespace Zenrovan
{
  public delegate void Hit(RaycastHit hit);
}
