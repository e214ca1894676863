/*
 * Serializable on/off flags for the X and Y axes, both false by default.
 */
using UnityEngine;
using System;

namespace Zenrovan
{
  [Serializable]
  public struct AxisToggle2D
  {
    public bool x;
    public bool y;
  }
}
