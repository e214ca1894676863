/*
 * One cell of the path-search grid. It holds its grid coordinates, world position and
 * availability, the G and H costs and parent link used during a search, and its slot index in a
 * heap. Neighbours are kept as map indices from GetIndex rather than as references. The weight
 * adds the region cost of the ground under the cell to an extra cost when the cell is blocked.
 */
using Zenrovan.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Navigation.AStar
{
	[System.Serializable]
	public class Node : IHeapItem<Node>, System.IComparable<Node>
	{
		public bool available;
		public Vector3 position;

		public int x;
		public int y;

		public int gCost;
		public int hCost;

		public int weight;

		public List<int> neighbours;

		public Node parent;

		public Node(bool available, int x, int y, Vector3 position)
		{
			this.available = available;
			this.x = x;
			this.y = y;
			this.position = position;
		}

		#region IHeapItem

		[HideInInspector, SerializeField] 
		private int heapIndex;
		#endregion


		public int FCost
		{
			get { return gCost + hCost; }
		}

		public int HeapIndex
		{
			get
			{
				return heapIndex;
			}
			set
			{
				heapIndex = value;
			}
		}

		/// <summary>
		/// Collects up to eight surrounding cells, diagonals included, and skips any outside the
		/// grid, so corner (0,0) gets 3 and an edge cell gets 5. Availability is not checked here.
		/// </summary>
		public void FindNeighbours(Map map)
		{

			neighbours = new List<int>();

			for (int xDir = x - 1; xDir <= x + 1; xDir++)
			{
				for (int yDir = y - 1; yDir <= y + 1; yDir++)
				{
					if (xDir == x && yDir == y)
					{
						continue;
					}

					if (xDir >= 0 && xDir < map.SizeX && yDir >= 0 && yDir < map.SizeY)
					{
						neighbours.Add(map.GetIndex(xDir, yDir));
					}
				}
			}
		}

		/// <summary>
		/// The result is negated so that a lower F cost compares as greater. Ties fall back to H
		/// cost, so of two nodes with F 10, the one with H 3 beats the one with H 5.
		/// </summary>
		public int CompareTo(Node other)
		{
			int compare = FCost.CompareTo(other.FCost);

			if (compare == 0)
			{
				compare = hCost.CompareTo(other.hCost);
			}

			return -compare;
		}

		/// <summary>
		/// A 2-unit ray is cast down from one map-up unit above the cell. The hit collider's layer
		/// picks a region weight, and a missing entry leaves the weight at 0 because TryGetValue
		/// writes the default. A miss leaves it at 0 as well, and blocked cells then add
		/// ObstacleProximityWeight.
		/// </summary>
		public void CalculateWeight(Map map)
		{
            weight = 0;
			Ray ray = new Ray(position + map.transform.up, Vector3.down);
			if (Physics.Raycast(ray, out RaycastHit hit, 2f, (int)map.MapMask))
			{
				map.Regions.TryGetValue(hit.collider.gameObject.layer, out weight);
			}

			if (!available)
			{
				weight += map.ObstacleProximityWeight;
			}
		}
	}
}
