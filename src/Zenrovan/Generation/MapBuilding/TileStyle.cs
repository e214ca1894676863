/*
 * Holds serializable tile settings on top of PartStyle: whether like regions get joined, how many
 * similar neighbours and how large a region a tile needs, and the tile's thickness. The Range
 * attributes only limit what the inspector accepts.
 */
namespace Zenrovan.Generation.MapBuilding
{
    using UnityEngine;
    using System;

    [Serializable]
    public class TileStyle : PartStyle
    {
        // If we should join paths between like regions
        public bool connectGroups;
        // The minimum amount of similar touching tiles this style requires
        [Range(0, 8), Tooltip("The minimum amount of similar touching tiles this style requires")]
        public int smooth = 4;
        // The minimum amount of similar tiles required for the style
        [Range(1, 100)]
        public int minRegionSize = 10;
        // The thickness of the tile
        [Tooltip("The thickness of the tile")]
        [SerializeField]
        public float thickness = 1;
    }
}
