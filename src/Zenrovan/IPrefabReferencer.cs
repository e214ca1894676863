/*
 * Anything that holds a readable and writable reference to a prefab.
 */
using UnityEngine;

namespace Zenrovan
{
  /// <summary>
  /// IPrefabReferencer
  /// </summary>
  public interface IPrefabReferencer
  {
    GameObject Prefab { get; set; }
  }
}
