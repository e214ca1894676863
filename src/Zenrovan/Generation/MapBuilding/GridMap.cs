/*
 * Abstract base for a square-cell map kept in one flat MapBit array, in row-major order where
 * index = y * width + x, with the grid centred on the world origin by half-size offsets. Its
 * helpers convert between world positions, cell coordinates, flat indexes and segment indexes, and
 * they return -1 for anything off the map. Heights come from a height map object that is resolved
 * on first use. Build calls Clear and then GenerateRandomMap, which subclasses implement to fill
 * the cell, tile and vertex arrays. MapUpdated then tells listeners, such as mesh generators, to
 * rebuild.
 */
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    public abstract class GridMap : RandomGenerator
    {
        [SerializeField]
        [Tooltip("The size of the map")]
        [Header("Dimensions")]
        protected Int2 size = new Int2(100, 100);

        [Tooltip("The max height of the map")]
        [SerializeField]
        protected float maxHeight = 100;

        [Tooltip("The size of each tile used in the map")]
        [SerializeField]
        protected float cellSize = 1f;

        [Tooltip("The amount of cells that fit into a segment"), Range(5, 100)]
        [SerializeField]
        protected int segmentSize = 5;

        [SerializeField, Tooltip("The height map to use"), Header("Map")]
        private Object heightMapObject;
        /// <summary>
        /// Cached result of validating heightMapObject, filled by the HeightMap getter on first
        /// access.
        /// </summary>
        private IHeightMap heightMap;

        /// <summary>
        /// Flat cell array in row-major order. GetIndex gives the slot for an (x, y) pair.
        /// </summary>
        [SerializeField, HideInInspector] protected MapBit[] map;
        [SerializeField, HideInInspector] protected BuildTile[] colliderTiles;
        [SerializeField, HideInInspector] protected BuildVertex[] colliderVertices;
        [SerializeField, HideInInspector] protected BuildTile[] buildTiles;
        [SerializeField, HideInInspector] protected BuildVertex[] buildVertices;

        public event StateChanged onMapUpdated;
        public int Count => (size.x * size.y);
        public int Width => size.x;
        public int Length => size.y;
        public int SegmentSize => segmentSize;
        public int SegmentTileCount => (segmentSize * segmentSize);
        /// <summary>
        /// Integer division of all cells by cells per segment. For example, 100 x 100 with
        /// segmentSize 5 gives 10000 / 25 = 400.
        /// </summary>
        public int SegmentCount => (Count / (segmentSize * segmentSize));
        public MapBit[] Map => map;
        public float CellSize => cellSize;
        public BuildTile[] ColliderTiles => colliderTiles;
        public BuildVertex[] ColliderVertices => colliderVertices;
        public BuildTile[] BuildTiles => buildTiles;
        public BuildVertex[] BuildVertices => buildVertices;
        /// <summary>
        /// Half the width, rounded down, so cell column 50 of a 100-wide map sits at world x = 0.
        /// </summary>
        protected int xOffset => size.x / 2;
        protected int yOffset => size.y / 2;
        private IHeightMap HeightMap
        {
            get
            {
                if (heightMap == null)
                    heightMap = heightMapObject.Validate<IHeightMap>(ref heightMapObject);
                return heightMap;
            }
        }
        protected static readonly Vector3 Z_FIGHT_FIX = new Vector3(-0.01f, 0, -0.01f);

        public abstract void GenerateRandomMap();
        public abstract void Clear();

        public void MapUpdated()
        {
            if(onMapUpdated != null)
            {
                onMapUpdated();
            }
        }

        public Int2 GetCoordinates(Vector3 position)
        {
            // The float-to-int cast truncates toward zero. With cellSize 1 and width 100, world x
            // 3.7 gives column 3 + 50 = 53.
            return new Int2((int)(position.x / cellSize) + xOffset, (int)(position.z / cellSize) + yOffset);
        }

        public Int2 GetSegmentCoordinates(Vector3 position)
        {
            // Example with cellSize 1, segmentSize 5 and width 100: world x 12 gives 12 / 5 = 2.4
            // plus 50 / 5 = 10, so 12.4, which truncates to segment column 12.
            return new Int2((int)(position.x / cellSize / segmentSize + xOffset / segmentSize),
                (int)(position.z / cellSize / segmentSize + yOffset / segmentSize));
        }

        public Int2 GetCoordinates(int index)
        {
            // Inverse of GetIndex. With width 100, index 253 gives (53, 2).
            return new Int2(index % size.x, index / size.x);
        }

        public Int2 GetSegmentCoordinates(int index)
        {
            return new Int2(index % (size.x / segmentSize), index / (size.x / segmentSize));
        }

        public int GetIndex(int x, int y)
        {
            // Returns -1 for any coordinate outside the map, and callers test for -1 before
            // indexing arrays.
            return (x < size.x && y < size.y && x >= 0 && y >= 0) ? (y * size.x + x) : -1;
        }

        public int GetSegmentIndex(int x, int y)
        {
            return (x < size.x / segmentSize && y < size.y / segmentSize && x >= 0 && y >= 0) ? (y * (size.x / segmentSize) + x) : -1;
        }

        public Vector3 GetPosition(int x, int y)
        {
            // Undoes the centring offset of GetCoordinates on x and z. The height is sampled from
            // the height map using the map's Width and Length.
            return new Vector3((x - xOffset) * cellSize, HeightMap.GetHeightAtCoordinates(x, y, Width, Length), (y - yOffset) * cellSize);
        }

        public virtual Quaternion GetRotation(int x, int y)
        {
            return Quaternion.identity;
        }

        public Vector3 GetZFightFix(int x, int y)
        {
            // The offset grows with the cell coordinate, so x = 10 gives -0.1 on x, and each cell
            // is nudged slightly differently.
            return new Vector3(Z_FIGHT_FIX.x * x, 0, Z_FIGHT_FIX.z * y);
        }

        public void SetCellID(int index, byte id)
        {
            map[index].id = id;
        }

        public void Build()
        {
            // Clear runs before GenerateRandomMap, so generation starts from emptied arrays.
            Clear();
            GenerateRandomMap();
        }

        public void Save()
        {

        }

        protected void AddMapPiece(byte tileID, Int2 coordinates)
        {
            // The variant is drawn from psuedoRandom, so each placed cell gets its own random
            // number next to its style id.
            var mapPiece = new MapBit(tileID, (ushort)psuedoRandom.Next(ushort.MaxValue));
            map[GetIndex(coordinates.x, coordinates.y)] = mapPiece;
        }

        protected void AddEmptyMapPiece(Int2 coordinates)
        {
            // A default MapBit leaves notEmpty false, which marks the slot as empty.
            var mapPiece = new MapBit();
            map[GetIndex(coordinates.x, coordinates.y)] = mapPiece;
        }
    }
}
