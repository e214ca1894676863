/*
 * One map cell, holding a style id, a random variant and a flag that the constructor sets to mark
 * it filled.
 */
using System;

namespace Zenrovan.Generation.MapBuilding
{
    [Serializable]
    public struct MapBit
    {
        public bool notEmpty;
        public byte id;
        public ushort variant;

        public MapBit(byte id, ushort variant)
        {
            this.id = id;
            this.variant = variant;
            notEmpty = true;
        }
    }
}
