/*
 * Serializable on/off flags for the three axes, all false by default.
 */
using System;
using UnityEngine;

namespace Zenrovan
{

  [Serializable]
  public struct AxisToggle
  {
    public bool x;
    public bool y;
    public bool z;
  }
}
