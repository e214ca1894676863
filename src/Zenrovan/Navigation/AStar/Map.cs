/*
 * Holds a navigation grid of nodes stored row by row in one array, maps world positions onto it
 * and runs an A* search that returns simplified waypoints. A generator hands the node array to
 * SetGrid, which links neighbours; blurring then smooths node weights and records the range used
 * to shade gizmos. Terrain layers set in the inspector provide a combined physics mask and a table
 * from layer index to weight, both rebuilt on each access outside play mode so edits show up.
 */
namespace Zenrovan.Navigation.AStar
{
    using Collections;
    using UnityEngine;
    using System.Collections.Generic;

    public class Map : BaseMonoBehaviour
    {
        [System.Serializable]
        public class MapTerrainType
        {
            public LayerMask layer;
            [Range(0, int.MaxValue)]
            public int weight;
        }

        [Tooltip("All of the terrain types that exist in this map")]
        [SerializeField]
        private MapTerrainType[] mapRegions;
        [SerializeField]
        [Tooltip("The weight if an object wants to move close to an obstacle")]
        private int obstacleProximityWeight = 10;
        [SerializeField]
        [Tooltip("How much we should blur weights into each other")]
        [Range(1, 10)]
        private int weightBlurSize = 1;

        /// <summary>
        /// Costs between nodes are scaled by ten so a diagonal step, about 1.4 times a straight
        /// one, stays an integer.
        /// </summary>
        private const int ADJACENT_DISTANCE = 10;
        private const int DIAGONAL_DISTANCE = 14;

        [SerializeField]
        [HideInInspector]
        private Node[] grid;
        public int Version { get; private set; }
        [SerializeField]
        [HideInInspector]
        private Vector2 dimensions;
        public int SizeX { get { return sizeX; } }
        [HideInInspector]
        [SerializeField]
        private int sizeX;
        [SerializeField]
        [HideInInspector]
        private int sizeY;
        public int SizeY { get { return sizeY; } }
        public int Size { get { return sizeX * sizeY; } }
        public Node[] Grid { get { return grid; } }
        private Dictionary<int, int> regions;
        private LayerMask mapMask;
        public LayerMask MapMask
        {
            get
            {
                // A zero mask is taken as not built yet; in play mode the combined mask is then
                // cached.
                if (mapMask == 0 || !Application.isPlaying)
                {
                    mapMask = new LayerMask();
                    foreach (MapTerrainType mapTerrainLayer in mapRegions)
                    {
                        mapMask.value |= mapTerrainLayer.layer.value;
                    }
                }
                return mapMask;
            }
        }

        [SerializeField]
        [HideInInspector]
        private int penaltyMin = int.MaxValue;
        [SerializeField]
        [HideInInspector]
        private int penaltyMax = int.MinValue;

        public int ObstacleProximityWeight { get { return obstacleProximityWeight; } }

        public Dictionary<int, int> Regions
        {
            get
            {
                if (regions == null || !Application.isPlaying)
                {
                    regions = new Dictionary<int, int>();
                    foreach (MapTerrainType mapTerrain in mapRegions)
                    {
                        // Log base 2 turns a single-layer mask into its layer index, so a mask of
                        // 256 gives layer 8; two terrain types on the same layer make Add throw.
                        regions.Add((int)Mathf.Log(mapTerrain.layer.value, 2), mapTerrain.weight);
                    }
                }
                return regions;
            }
        }

        void OnDrawGizmos()
        {
            if (!debug)
            {
                return;
            }

            if (grid != null)
            {
                foreach (Node n in grid)
                {
                    // Lowest weights draw white and highest black, on the range recorded by the
                    // last blur.
                    Gizmos.color = Color.Lerp(Color.white, Color.black, Mathf.InverseLerp(penaltyMin, penaltyMax, n.weight));
                    if (!n.available)
                    {
                        Gizmos.color = Color.red;
                    }
                    Gizmos.DrawCube(n.position, Vector3.one / 2f);
                }
            }
        }

        public void SetGrid(Node[] grid, Vector2 dimensions, int width, int height)
        {
            this.grid = grid;
            this.dimensions = dimensions;
            this.sizeX = width;
            this.sizeY = height;

            // Every node finds its neighbours against this map only after the grid and sizes above
            // are stored.
            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    grid[GetIndex(x, y)].FindNeighbours(this);
                }
            }
        }

        public Node GetNode(Vector3 position)
        {
            // World x and z are measured from the world origin and turned into fractions of the
            // map size, clamped so points outside snap to the edge; with dimensions 20 by 20 and
            // 20 nodes per side, x = 0 gives 0.5 and column round(19 * 0.5) = 10.
            float percentX = Mathf.Clamp01((position.x + dimensions.x / 2) / dimensions.x);
            float percentY = Mathf.Clamp01((position.z + dimensions.y / 2) / dimensions.y);

            int x = Mathf.RoundToInt((sizeX - 1) * percentX);
            int y = Mathf.RoundToInt((sizeY - 1) * percentY);

            return grid[GetIndex(x, y)];
        }

        public Vector3[] FindPath(Vector3 startPos, Vector3 targetPos)
        {
            Node startNode = GetNode(startPos);
            Node targetNode = GetNode(targetPos);

            Heap<Node> openSet = new Heap<Node>(Size);
            HashSet<Node> closedSet = new HashSet<Node>();

            openSet.Add(startNode);

            while (openSet.Count > 0)
            {
                // Takes the node the heap ranks first and closes it so it is never expanded again.
                Node currentNode = openSet.RemoveFirst();

                closedSet.Add(currentNode);

                if (currentNode == targetNode)
                {
                    return RetracePath(startNode, targetNode);
                }

                for (int i = 0; i < currentNode.neighbours.Count; ++i)
                {
                    // Neighbours are stored as indices into the grid array.
                    Node neighbour = grid[currentNode.neighbours[i]];
                    if (!neighbour.available || closedSet.Contains(neighbour))
                    {
                        continue;
                    }
                    else
                    {

                        int costToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour) + neighbour.weight;
                        // A neighbour is updated when this route is cheaper or it has not been
                        // opened yet; its heuristic is the grid distance to the target.
                        if (costToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                        {
                            neighbour.gCost = costToNeighbour;
                            neighbour.hCost = GetDistance(neighbour, targetNode);
                            neighbour.parent = currentNode;

                            if (!openSet.Contains(neighbour))
                            {
                                openSet.Add(neighbour);
                            }
                            else
                            {
                                // Its cost dropped while it was already in the heap, so its place
                                // there is refreshed.
                                openSet.UpdateItem(neighbour);
                            }

                        }
                    }
                }
            }

            // The open set ran out without reaching the target, so there is no path.
            return null;
        }

        public Vector3[] RetracePath(Node startNode, Node endNode)
        {
            List<Node> path = new List<Node>();

            Node currentNode = endNode;

            // Follows parent links from the end back to the start; the start node itself is not
            // added. A path of one node or none, a target in the next cell or in the start's own,
            // has no step to simplify, so its end node alone is the waypoint.
            while (currentNode != startNode)
            {
                path.Add(currentNode);
                currentNode = currentNode.parent;
            }

            Vector3[] waypoints = path.Count <= 1 ? new[] { endNode.position } : SimplifyPath(path);

            // The list runs from end to start, so reversing gives waypoints in travel order.
            System.Array.Reverse(waypoints);

            return waypoints;
        }

        public int GetDistance(Node nodeA, Node nodeB)
        {
            // Diagonal steps cover the shorter axis and straight steps the rest: 3 columns and 1
            // row apart gives 14 * 1 + 10 * 2 = 34.
            int dstX = Mathf.Abs(nodeA.x - nodeB.x);
            int dstY = Mathf.Abs(nodeA.y - nodeB.y);

            if (dstX > dstY)
            {
                return DIAGONAL_DISTANCE * dstY + ADJACENT_DISTANCE * (dstX - dstY);
            }

            return DIAGONAL_DISTANCE * dstX + ADJACENT_DISTANCE * (dstY - dstX);
        }

        public int GetIndex(int x, int y)
        {
            // Row-major: with sizeX 20, (3, 2) maps to 2 * 20 + 3 = 43; anything outside returns
            // -1, which cannot index the grid, so callers keep coordinates in range.
            if (x < sizeX && y < sizeY && x >= 0 && y >= 0)
            {
                return y * sizeX + x;
            }
            if (debug)
            {
                Debug.LogError("Could not find index at coordinates: " + x + " - " + y);
            }
            return -1;
        }

        public void BlurNodeWeights()
        {
            penaltyMin = int.MaxValue;
            penaltyMax = int.MinValue;

            // A weightBlurSize of 1 gives a 3 by 3 box, so each weight becomes the rounded average
            // of 9 samples; a grid of all 9s stays 9.
            int kernelSize = weightBlurSize * 2 + 1;
            int kernelExtents = (kernelSize - 1) / 2;

            int[,] horiBlurPass = new int[sizeX, SizeY];
            int[,] vertBlurPass = new int[sizeX, SizeY];

            for (int y = 0; y < SizeY; y++)
            {
                // Seeds the running sum for column 0 of each row; clamping repeats column 0 for
                // offsets left of the edge.
                for (int x = -kernelExtents; x <= kernelExtents; x++)
                {
                    int sampleX = Mathf.Clamp(x, 0, kernelExtents);
                    horiBlurPass[0, y] += grid[GetIndex(sampleX, y)].weight;
                }

                for (int x = 1; x < sizeX; x++)
                {
                    int removeIndex = Mathf.Clamp(x - kernelExtents - 1, 0, sizeX);
                    int addIndex = Mathf.Clamp(x + kernelExtents, 0, sizeX - 1);

                    // Sliding window: each sum is the previous one minus the column that left the
                    // box plus the one that entered.
                    horiBlurPass[x, y] = horiBlurPass[x - 1, y] - grid[GetIndex(removeIndex, y)].weight + grid[GetIndex(addIndex, y)].weight;
                }
            }

            for (int x = 0; x < sizeX; x++)
            {
                // The vertical pass repeats the same sliding sum over the horizontal sums, so the
                // result covers the whole box.
                for (int y = -kernelExtents; y <= kernelExtents; y++)
                {
                    int sampleY = Mathf.Clamp(y, 0, kernelExtents);
                    vertBlurPass[x, 0] += horiBlurPass[x, sampleY];
                }

                int blurredPenalty = Mathf.RoundToInt((float)vertBlurPass[x, 0] / (kernelSize * kernelSize));
                grid[GetIndex(x, 0)].weight = blurredPenalty;

                for (int y = 1; y < sizeY; y++)
                {
                    int removeIndex = Mathf.Clamp(y - kernelExtents - 1, 0, sizeY);
                    int addIndex = Mathf.Clamp(y + kernelExtents, 0, sizeY - 1);

                    vertBlurPass[x, y] = vertBlurPass[x, y - 1] - horiBlurPass[x, removeIndex] + horiBlurPass[x, addIndex];
                    blurredPenalty = Mathf.RoundToInt((float)vertBlurPass[x, y] / (kernelSize * kernelSize));
                    grid[GetIndex(x, y)].weight = blurredPenalty;

                    if (blurredPenalty > penaltyMax)
                    {
                        penaltyMax = blurredPenalty;
                    }
                    if (blurredPenalty < penaltyMin)
                    {
                        penaltyMin = blurredPenalty;
                    }
                }
            }
        }

        public static Map FindMap(Transform transform, LayerMask mapLayer)
        {
            Map foundMap = null;
            RaycastHit hit;
            // Casts two units down from one unit above the transform along its own up axis, so
            // only a map surface within a unit below the object is found; returns null when
            // nothing is hit.
            if (Physics.Raycast(transform.position + transform.up, -transform.up, out hit, 2f, mapLayer))
            {
                foundMap = hit.transform.GetComponent<Map>();
            }
            return foundMap;
        }

        Vector3[] SimplifyPath(List<Node> path)
        {
            List<Vector3> waypoints = new List<Vector3>();
            // The path arrives ordered from end to start; a waypoint is kept wherever the step
            // direction changes, and the first step always counts because the old direction starts
            // at zero. Steps (1,0), (1,0), (0,1) keep path[0] and path[2], the end and the corner.
            Vector2 directionOld = Vector2.zero;

            for (int i = 1; i < path.Count; i++)
            {
                Vector2 directionNew = new Vector2(path[i - 1].x - path[i].x, path[i - 1].y - path[i].y);
                if (directionNew != directionOld)
                {
                    waypoints.Add(path[i - 1].position);
                }
                directionOld = directionNew;
            }
            return waypoints.ToArray();
        }
    }
}
