/*
 * A height map read by grid coordinates together with size arguments, and written either by
 * coordinates or by flat index.
 */
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
  public interface IHeightMap
  {
    float GetHeightAtCoordinates(int x, int y, float width, float height);
    void SetHeightAtCoordinates(int x, int y, float height);
    void SetHeightAtIndex(int index, float height);
  }
}
