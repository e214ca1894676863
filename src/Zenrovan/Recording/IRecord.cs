/*
 * A timestamped snapshot for one component type that can be loaded back onto a component.
 */
using System;
using UnityEngine;

namespace Zenrovan.Recording
{
  /// <summary>
  /// IRecord
  /// </summary>
  public interface IRecord
  {
    float Time { get; set; }
    System.Type ComponentType { get; }
    void Load(Component component);
  }
}
