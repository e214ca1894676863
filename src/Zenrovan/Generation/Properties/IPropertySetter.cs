using UnityEngine;

namespace Zenrovan.Generation.Properties
{
  /// <summary>
  /// Represents something that can set properties
  /// </summary>
  public interface IPropertySetter
  {
    // Applies properties to the object
    void Apply(UnityEngine.GameObject obj, long id);
  }
}
