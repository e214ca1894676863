/*
 * A counted collection that can apply itself to a game object or return random items.
 */
using System;
using UnityEngine;

namespace Zenrovan.Collections
{
  public interface IAssetCollection
  {
    int Count{get;}

    void Apply(GameObject obj);
    System.Object GetRandom();
    System.Object GetRandom(System.Random random);
  }
}
