/*
 * Where to place an object in the transform hierarchy: relative to a parents list, under the root,
 * or left as it is.
 */
using UnityEngine;

namespace Zenrovan
{
  public enum ParentSetting
  {
    CHILD, // Child of first valid transform in parents list
    SIBLING, // Sibling of first valid transform in parents list
    ROOT_CHILD, // Child of root
    NONE // Do nothing
  }
}
