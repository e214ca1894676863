/*
 * Inspector settings for one part: a prefab, a hidden name and a rarity weight from 1 to 100.
 */
using System;
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    [Serializable]
    public class PartStyle
    {
        [HideInInspector]
        public string name;
        public GameObject prefab;
        [Range(1, 100), Tooltip("Rarity of the tile on the first pass of the map (1 = rare, 100 = common)")]
        public int rarity = 50;
    }
}
