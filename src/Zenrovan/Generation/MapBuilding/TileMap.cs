/*
 * ScriptableObject that generates a tile map and also answers height queries from a copied
 * texture. GenerateRandomMap draws each style by rarity weight, with edge cells fixed to style 0.
 * It then runs majority-of-neighbours smoothing passes and merges regions smaller than their
 * style's minimum into the surrounding style. It stores the styles as MapBit cells, copies the
 * height texture and raises its edges, and builds the collider and render geometry. Finally it
 * raises onMapUpdated so that generators rebuild.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    [CreateAssetMenu(menuName = "Scriptable Object/Generation/Tile Map")]
    public class TileMap : GridMap, IHeightMap
    {
        [SerializeField, Tooltip("All of the tile styles to generate"), Header("Tiles")]
        private TileStyle[] tileStyles = new TileStyle[0];

        [SerializeField, Tooltip("The heights to select between for the map edges")]
        Vector2 edgeHeight;

        [SerializeField, Tooltip("The amount of smoothing passes to take"), Header("Generation")]
        private int smoothPasses = 5;
        [SerializeField, Tooltip("The size of the edge around the map")]
        private int edgeSize = 1;

        [SerializeField, Tooltip("Heightmap to use for the map design")]
        private Texture2D heightMap;
        [SerializeField, HideInInspector]
        private Texture2D editedHeightMap;

        public TileStyle[] Styles => tileStyles;

        public override Quaternion GetRotation(int x, int y)
        {
            // Uses the rotation of the prefab belonging to the cell's style.
            return tileStyles[map[GetIndex(x, y)].id].prefab.transform.rotation;
        }

        public float GetHeightAtCoordinates(int x, int y, float width, float height)
        {
            if (editedHeightMap == null)
                return 0;

            // Scales map coordinates to texture pixels. For example, a 256-wide texture and a
            // 100-wide map give a ratio of 2.56, so x = 10 reads pixel 25.
            float ratioWidth = editedHeightMap.width / width;
            float ratioHeight = editedHeightMap.height / height;
            // The pixel's grayscale, from 0 to 1, is multiplied by maxHeight.
            return editedHeightMap.GetPixel((int)(x * ratioWidth), (int)(y * ratioHeight)).grayscale * maxHeight;
        }

        public float GetHeightAtCoordinates(int x, int y)
        {
            return GetHeightAtCoordinates(x, y, Width, Length);
        }

        public void SetHeightAtCoordinates(int x, int y, float height)
        {
            if (editedHeightMap == null)
                return;

            // Stores height as a grey level. With maxHeight 100, a height of 50 writes 0.5.
            float value = height / maxHeight;
            editedHeightMap.SetPixel(x, y, new Color(value, value, value));
        }

        public void SetHeightAtIndex(int index, float height)
        {
            Int2 coords = GetCoordinates(index);
            SetHeightAtCoordinates(coords.x, coords.y, height);
        }

        public void SetStyle(int index, byte style)
        {
            map[index].id = style;
        }

        public void SetStyle(int x, int y, byte style)
        {
            map[GetIndex(x, y)].id = style;
        }

        public override void Clear()
        {
            colliderTiles = null;
            // Only the cell array and the collider tiles are dropped here.
            map = null;
        }

        public override void GenerateRandomMap()
        {
            map = new MapBit[Count];
            // Style references are kept per cell while smoothing, and they are turned into ids
            // only at the end.
            var mapTiles = new TileStyle[Count];
            CreateMap(mapTiles);
            for (int i = 0; i < smoothPasses; i++)
            {
                SmoothMap(mapTiles);
            }
            RemoveIsolatedRegions(mapTiles);
            for (int i = 0; i < Count; i++)
            {
                // The stored id is the style's position in tileStyles, found by reference.
                AddMapPiece((byte)Array.IndexOf(tileStyles, mapTiles[i]), GetCoordinates(i));
            }

            if (heightMap != null)
            {
                // Copying the pixels into a new texture keeps the edge edits off the source asset.
                editedHeightMap = new Texture2D(heightMap.width, heightMap.height);
                // Clamp keeps samples near the texture border from wrapping to the opposite side.
                editedHeightMap.wrapMode = TextureWrapMode.Clamp;
                editedHeightMap.SetPixels(heightMap.GetPixels());
                SetEdgeHeights();
            }

            // Vertex positions are sampled through GetPosition, so geometry is built after the
            // heights are set.
            BuildMeshes();
            MapUpdated();
        }

        // The collider shares the corners between the tiles, each drawn tile has its own corners
        // so that its uvs pick its style's column of the texture
        private void BuildMeshes()
        {
            // The corner grid has one more point than cells on each axis. A 100 x 100 map gives
            // 101 x 101 = 10201 shared corners.
            int corners = Width + 1;
            colliderVertices = new BuildVertex[corners * (Length + 1)];
            for (int i = 0; i < colliderVertices.Length; i++)
            {
                // The collider uv spans the whole map from 0 to 1, by corner column and row.
                colliderVertices[i] = new BuildVertex(i, GetPosition(i % corners, i / corners), new Vector2((float)(i % corners) / Width, (float)(i / corners) / Length));
            }

            colliderTiles = new BuildTile[Count];
            buildTiles = new BuildTile[Count];
            buildVertices = new BuildVertex[Count * 4];
            for (int i = 0; i < Count; i++)
            {
                Int2 coords = GetCoordinates(i);
                // The bottom-left corner of the cell. With width 100, cell (3, 2) gives 2 * 101 +
                // 3 = 205, and its top-left corner is 306.
                int corner = coords.y * corners + coords.x;
                var tile = new BuildTile
                {
                    topLeft = colliderVertices[corner + corners],
                    topRight = colliderVertices[corner + corners + 1],
                    bottomRight = colliderVertices[corner + 1],
                    bottomLeft = colliderVertices[corner]
                };
                // The two triangles split the quad along the diagonal from top-left to
                // bottom-right.
                tile.AddTriangle(tile.topLeft.index, tile.topRight.index, tile.bottomRight.index);
                tile.AddTriangle(tile.topLeft.index, tile.bottomRight.index, tile.bottomLeft.index);
                colliderTiles[i] = tile;

                buildTiles[i] = new BuildTile();
                for (int j = 0; j < 4; j++)
                {
                    // u selects the style's column in the texture, and v is 1 on the top corners
                    // (j < 2). With 4 styles and id 2, the left corners get u = 0.5 and the right
                    // corners u = 0.75.
                    var uv = new Vector2((map[i].id + (j == 1 || j == 2 ? 1 : 0)) / (float)tileStyles.Length, j < 2 ? 1 : 0);
                    // Positions are copied from the shared corners in the order given by Vertices,
                    // but each drawn tile gets its own four vertices at slots i * 4 to i * 4 + 3.
                    buildVertices[i * 4 + j] = new BuildVertex(i * 4 + j, tile.Vertices[j].position, uv);
                    buildTiles[i].vertices.Add(buildVertices[i * 4 + j]);
                }
                // Uses the four vertices just added.
                buildTiles[i].AddQuad();
            }
        }

        private void CreateMap(TileStyle[] mapTiles)
        {
            // Weighted pool in which each style appears once per point of rarity.
            int[] styleODS = GetStyleOds();
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Length; y++)
                {
                    int index = GetIndex(x, y);
                    byte style = 0;
                    // Edge cells skip the draw and keep style 0.
                    if (!IsEdgeTile(x, y))
                    {
                        // The draw is uniform over the pool, so a style with rarity 50 is picked
                        // twice as often as one with rarity 25.
                        style = (byte)styleODS[psuedoRandom.Next(0, styleODS.Length)];
                    }
                    mapTiles[index] = tileStyles[style];
                }
            }
        }

        private int[] GetStyleOds()
        {
            var styles = new System.Collections.Generic.List<int>();
            for(int i = 0; i < tileStyles.Length; i++)
            {
                // For example, rarities 50 and 25 give a pool of 75 entries, 50 of them index 0.
                for(int j = 0; j < tileStyles[i].rarity; j++)
                {
                    styles.Add(i);
                }
            }
            return styles.ToArray();
        }

        private Quaternion GetRotationAtPosition(int x, int y)
        {
            return Quaternion.identity;
        }

        private void SmoothMap(TileStyle[] mapStyles)
        {
            // Changes are written in place, so cells later in the same pass see neighbours that
            // have already changed.
            for (int i = 0; i < mapStyles.Length; i++)
            {
                Int2 coords = GetCoordinates(i);
                TileStyle currentTileStyle = mapStyles[i];
                TileStyle[] surrounding = GetSurroundingTiles(mapStyles, coords.x, coords.y);
                // If fewer neighbours than the style's smooth value match, the cell takes the most
                // common neighbour style. For example, an inner cell with smooth 4 and 3 matching
                // neighbours out of 8 is replaced.
                if (GetStyleCount(surrounding, currentTileStyle) < currentTileStyle.smooth)
                {
                    mapStyles[i] = GetPredominantStyle(surrounding);
                }
            }
        }

        private TileStyle[] GetSurroundingTiles(TileStyle[] mapStyles, int x, int y)
        {
            // Only on-map neighbours are collected, so a corner cell has 3 and an edge cell has 5.
            var surrounding = new System.Collections.Generic.Stack<TileStyle>();
            for(int i = x - 1; i <= x + 1; i++)
            {
                for (int j = y - 1; j <= y + 1; j++)
                {
                    if (IsOnMapAndNotSameTile(x, y, i, j))
                    {
                        int index = GetIndex(i, j);
                        if (index != -1)
                            surrounding.Push(mapStyles[index]);
                    }
                }
            }
            return surrounding.ToArray();
        }
        private int[] GetSurroundingTileIndexes(int x, int y)
        {
            var surrounding = new System.Collections.Generic.Stack<int>();
            for (int i = x - 1; i <= x + 1; i++)
            {
                for (int j = y - 1; j <= y + 1; j++)
                {
                    if (IsOnMapAndNotSameTile(x, y, i, j))
                    {
                        // Neighbours have already been checked to be on the map, so no -1 is
                        // pushed.
                        surrounding.Push(GetIndex(i, j));
                    }
                }
            }
            return surrounding.ToArray();
        }

        private void RemoveIsolatedRegions(TileStyle[] mapTiles)
        {
            int[][] regions = GetRegions(mapTiles);
            for (int i = 0; i < regions.Length; i++)
            {
                // Every tile in a region shares one style, so the first tile gives it.
                TileStyle regionTile = mapTiles[regions[i][0]];
                if (regions[i].Length < regionTile.minRegionSize)
                {
                    // Cells that touch the region but lie outside it.
                    int[] border = GetRegionBorder(regionTile, regions[i]);
                    TileStyle replacement = null;
                    if (border.Length > 0)
                    {
                        // The region takes the most common style among its border cells.
                        replacement = GetPredominantStyle(border.Select((int index) => { return mapTiles[index]; }).ToArray());
                    }
                    else
                    {
                        // With no border cells, the style of the next region in the list is used,
                        // wrapping to the first.
                        replacement = mapTiles[regions[(i + 1) % regions.Length][0]];
                    }
                    // Every cell of the small region is overwritten, which merges it into its
                    // neighbours.
                    for (int j = 0; j < regions[i].Length; j++)
                    {
                        mapTiles[regions[i][j]] = replacement;
                    }
                }
            }
        }

        /// <summary>
        /// Recursive flood fill over all eight neighbours, collecting connected cells of the same
        /// style into regionIndexes.
        /// </summary>
        private int[] GetRegionTiles(TileStyle[] mapTiles, int x, int y, bool[] flags, System.Collections.Generic.List<int> regionIndexes = null)
        {
            if (regionIndexes == null)
                regionIndexes = new System.Collections.Generic.List<int>();

            int index = GetIndex(x, y);

            int[] surrounding = GetSurroundingTileIndexes(x, y);
            var regionStyle = mapTiles[index];
            // The cell is flagged before recursing, so neighbours never revisit it.
            flags[GetIndex(x, y)] = true;
            regionIndexes.Add(index);
            for(int i = 0; i < surrounding.Length; i++)
            {
                if(!flags[surrounding[i]] && mapTiles[surrounding[i]] == regionStyle)
                {
                    var coordinates = GetCoordinates(surrounding[i]);
                    GetRegionTiles(mapTiles, coordinates.x, coordinates.y, flags, regionIndexes);
                }
            }
            return regionIndexes.ToArray();
        }

        private int[][] GetRegions(TileStyle[] mapTiles)
        {
            bool[] flags = new bool[Count];
            var regions = new System.Collections.Generic.List<int[]>();
            for(int i = 0; i < Count; i++)
            {
                // Each cell not yet flagged starts a new region, so regions are listed in index
                // order of their first cell.
                if(!flags[i])
                {
                    var coords = GetCoordinates(i);
                    var regionIndexes = GetRegionTiles(mapTiles, coords.x, coords.y, flags);
                    regions.Add(regionIndexes);
                }
            }
            return regions.ToArray();
        }

        private int[] GetRegionBorder(TileStyle regionTile, int[] region)
        {
            var border = new System.Collections.Generic.Stack<int>();
            for(int i = 0; i < region.Length; i++)
            {
                var coords = GetCoordinates(region[i]);
                int[] surrounding = GetSurroundingTileIndexes(coords.x, coords.y);

                for(int j = 0; j < surrounding.Length; j++)
                {
                    // Linear Contains checks keep each border cell once.
                    if(!region.Contains(surrounding[j]) && !border.Contains(surrounding[j]))
                    {
                        border.Push(surrounding[j]);
                    }
                }
            }
            return border.ToArray();
        }

        private int GetStyleCount(TileStyle[] styles, TileStyle style)
        {
            return styles.Count((item) => item == style);
        }

        private TileStyle GetPredominantStyle(TileStyle[] styles)
        {
            var groupedStyles = styles.GroupBy((style) => style);
            // Counts are ordered with a stable sort, and groups follow first appearance, so on a
            // tie the style seen first wins.
            return groupedStyles.OrderByDescending((grouping) => grouping.Count()).First().Key;
        }

        private bool IsOnMapAndNotSameTile(int x, int y, int neighbourX, int neighbourY)
        {
            return !(x == neighbourX && y == neighbourY) && !(GetIndex(neighbourX, neighbourY) == -1);
        }

        private void SetEdgeHeights()
        {
            for (int x = 0; x < edgeSize; x++)
            {
                for (int i = 0; i < Width; i++)
                {
                    // Each edge row copies the height of the next row inward plus a random amount
                    // drawn from UnityEngine.Random, not from psuedoRandom.
                    SetHeightAtCoordinates(i, x, GetHeightAtCoordinates(i, 1 + x) + UnityEngine.Random.Range(edgeHeight.x, edgeHeight.y));
                    SetHeightAtCoordinates(i, Length - 1 - x, GetHeightAtCoordinates(i, Length - 2 - x) + UnityEngine.Random.Range(edgeHeight.x, edgeHeight.y));
                }
            }
            for (int x = 0; x < edgeSize; x++)
            {
                for (int i = 0; i < Length; i++)
                {
                    // The same treatment is applied to the left and right edge columns.
                    SetHeightAtCoordinates(x, i, GetHeightAtCoordinates(1 + x, i) + UnityEngine.Random.Range(edgeHeight.x, edgeHeight.y));
                    SetHeightAtCoordinates(Width - 1 - x, i, GetHeightAtCoordinates(Width - 2 - x, i) + UnityEngine.Random.Range(edgeHeight.x, edgeHeight.y));
                }
            }
        }

        private bool IsEdgeTile(int x, int y)
        {
            // With edgeSize 1 on a 100 x 100 map, only columns 0 and 99 and rows 0 and 99 count as
            // edge cells.
            return x < edgeSize || x >= Width - edgeSize || y < edgeSize || y >= Length - edgeSize;
        }
    }
}
