/*
 * Lays out a flat grid of available nodes over a rectangle centred on the map and hands it to the
 * map, which then links neighbours.
 */
namespace Zenrovan.Navigation.AStar
{
    using UnityEngine;

    public class MapGenerator : BaseMonoBehaviour
    {
        [SerializeField]
        [Tooltip("The map that we are generating for")]
        private Map map;
        [SerializeField]
        [Tooltip("The amount of nodes that fit in each unit")]
        private float nodeRadius = 0.5f;
        [SerializeField]
        [Tooltip("The area that we are going to generate the nodes in")]
        private Vector2 dimensions;

        private void Awake() { GenerateMap(); }

        void OnDrawGizmos()
        {
            if (!debug)
            {
                return;
            }

            // Boundary size
            Gizmos.DrawWireCube(transform.position, new Vector3(dimensions.x, 1, dimensions.y));
        }

        private void GenerateMap()
        {
            // Set out nodes
            float nodeDiameter = nodeRadius * 2;

            // Counts truncate, so a 10.5 wide area with radius 0.5 gets 10 columns and the
            // leftover half unit is not covered.
            int gridSizeX = (int)(dimensions.x / nodeDiameter);
            int gridSizeY = (int)(dimensions.y / nodeDiameter);

            Vector3 worldBottomLeft = map.transform.position - Vector3.right * dimensions.x / 2 - Vector3.forward * dimensions.y / 2;

            Node[] grid = new Node[gridSizeX * gridSizeY];

            for (int x = 0; x < gridSizeX; ++x)
            {
                for (int y = 0; y < gridSizeY; ++y)
                {
                    // Each node sits at the centre of its cell, half a diameter in from the
                    // bottom-left corner on both axes.
                    Vector3 position = worldBottomLeft + Vector3.right * (x * nodeDiameter + nodeRadius) + Vector3.forward * (y * nodeDiameter + nodeRadius);
                    // Same row-major layout as Map.GetIndex.
                    int index = y * gridSizeX + x;
                    Node node = new Node(true, x, y, position);
                    grid[index] = node;
                }
            }
            map.SetGrid(grid, dimensions, gridSizeX, gridSizeY);
        }
    }
}
