using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A connected group of ship-builder modules. Each node knows its neighbours by snap direction and
/// its grid offset from the root node.
/// </summary>
public class ShipModuleCollection : IEnumerable<ShipModuleCollection.Node>
{
	public class Node
	{
		public ShipModuleSB Module;
		public Point Offset;
		internal readonly Node[] Neighbors = new Node[8];
		private readonly ShipModuleCollection owner;

		internal Node(ShipModuleCollection owner, ShipModuleSB module, Point offset)
		{
			this.owner = owner;
			Module = module;
			Offset = offset;
		}

		/// <summary>
		/// Links the module as this node's neighbour in the direction, adding it to the collection
		/// unless it is already there, and returns its node.
		/// </summary>
		public Node AddNeighbor(ShipModuleSB module, SnapDirection direction)
		{
			var node = owner.Find(module);
			if (node == null)
			{
				node = new Node(owner, module, Offset + Point.GetOffset(direction));
				owner.nodes.Add(node);
			}

			Neighbors[(int)direction] = node;
			node.Neighbors[(int)CellSnapPoint.Flip(direction)] = this;
			return node;
		}
	}

	public readonly Node Root;
	private readonly List<Node> nodes = new List<Node>();

	public ShipModuleCollection(ShipModuleSB root)
	{
		Root = new Node(this, root, Point.zero);
		nodes.Add(Root);
	}

	public int Count
	{
		get { return nodes.Count; }
	}

	public bool Contains(ShipModuleSB module)
	{
		return Find(module) != null;
	}

	/// <summary>
	/// Sets every offset again from the root along the neighbour links, breadth first.
	/// </summary>
	public void RecalculateOffsets()
	{
		var done = new List<Node> { Root };
		var queue = new Queue<Node>();
		Root.Offset = Point.zero;
		queue.Enqueue(Root);
		while (queue.Count > 0)
		{
			var current = queue.Dequeue();
			for (int i = 0; i < 8; i++)
			{
				var neighbor = current.Neighbors[i];
				if (neighbor != null && !done.Contains(neighbor))
				{
					neighbor.Offset = current.Offset + Point.GetOffset((SnapDirection)i);
					done.Add(neighbor);
					queue.Enqueue(neighbor);
				}
			}
		}
	}

	/// <summary>
	/// Turns every link by steps of 45 degrees (positive is counter-clockwise) and recalculates the
	/// offsets.
	/// </summary>
	internal void Rotate(int steps)
	{
		foreach (var node in nodes)
		{
			var old = (Node[])node.Neighbors.Clone();
			for (int i = 0; i < 8; i++)
			{
				node.Neighbors[((i + steps) % 8 + 8) % 8] = old[i];
			}
		}

		RecalculateOffsets();
	}

	internal Node Find(ShipModuleSB module)
	{
		return nodes.Find(node => node.Module == module);
	}

	public IEnumerator<Node> GetEnumerator()
	{
		return nodes.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
