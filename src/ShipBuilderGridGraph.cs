/*
 * Treats placed modules as a graph rooted at the cabin and finds which modules would be cut off if
 * one were taken away. Two cells are linked only when a module's SnapDirections points at a
 * neighbour whose module requires the opposite direction, and every query builds its neighbour
 * list this way from ShipBuilderGrid's cells. Breadth-first searches test whether a cell reaches a
 * cabin part, optionally treating one cell as absent. GetLeafGroup uses them to gather a module
 * plus every branch depending on it into a ShipModuleCollection, optionally removing those modules
 * from the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipBuilderGridGraph : MonoBehaviour
{
	public ShipBuilderGrid Grid;
	
    /// <summary>
    /// True when the module can go without stranding others, meaning every linked neighbour still
    /// reaches the cabin with this cell ignored. Empty cells and cabin parts give false; a module
    /// with no linked neighbours gives true.
    /// </summary>
    public bool IsLeaf(Point gridPosition)
    {
		if (!ShipBuilderGrid.IsValidPosition(gridPosition))
		{
			return false;
		}
		
		var gridCell = Grid.cells[gridPosition.x, gridPosition.y];
		if (gridCell.Module == null || gridCell.Module.IsCabin)
		{
			return false;
		}
		
		var neighbors = GetGridNeighbors(gridCell.Module, gridCell.GridPosition);
		var isLeaf = true;
		foreach (var neighbor in neighbors)
		{
			if (neighbor != null && !IsConnectedToRoot(neighbor.GridPosition, gridCell))
			{
				isLeaf = false;
				break;
			}
		}
		
		return isLeaf;
    }
	
	/// <summary>
	/// Starts a collection at the module, then, for each linked neighbour that reaches the cabin
	/// only through this cell, adds that whole branch. A collection holding the module alone is
	/// returned only if IsLeaf holds; otherwise the result is null.
	/// </summary>
	public ShipModuleCollection GetLeafGroup(Point gridPosition, bool removeModulesFromGrid)
	{
		if (!ShipBuilderGrid.IsValidPosition(gridPosition))
		{
			return null;
		}
		
		var gridCell = Grid.cells[gridPosition.x, gridPosition.y];
		if (gridCell.Module == null || gridCell.Module.IsCabin)
		{
			return null;
		}

		var moduleCollection = new ShipModuleCollection(gridCell.Module);
		var neighbors = GetGridNeighbors(gridCell.Module, gridCell.GridPosition);
		for (int directionIndex = 0; directionIndex < neighbors.Length; ++directionIndex)
		{
			var neighbor = neighbors[directionIndex];
			if (neighbor != null && !IsConnectedToRoot(neighbor.GridPosition, gridCell))
			{
				GetBranch(gridCell, moduleCollection, (SnapDirection)directionIndex);
			}
		}

		if (moduleCollection.Count == 1)
		{
			if (IsLeaf(gridPosition))
			{
				if (removeModulesFromGrid)
				{
					Grid.RemoveModule(gridPosition, false);
				}
				
				return moduleCollection;
			}
			
			return null;
		}
		
		// The removal loop treats each node's Offset as relative to gridPosition, so offsets are
		// recalculated before it runs.
		moduleCollection.RecalculateOffsets();

		if (removeModulesFromGrid)
		{
			foreach (ShipModuleCollection.Node node in moduleCollection)
			{
				var position = gridPosition + node.Offset;
				// The Point overload returns null for cabin parts and empty cells, and that case
				// is logged rather than thrown.
				if (Grid.RemoveModule(position, false) == null)
				{
					Debug.LogWarning("No module removed");
				}
			}
		}
		
		return moduleCollection;
	}
	
	/// <summary>
	/// Returns eight nulls for an invalid or empty position, so callers can always index 0..7.
	/// </summary>
	public GridCell[] GetGridNeighbors(Point gridPosition)
	{
		if (ShipBuilderGrid.IsValidPosition(gridPosition))
		{
			var module = Grid.cells[gridPosition.x, gridPosition.y].Module;
			if (module != null)
			{
				return GetGridNeighbors(module, gridPosition);
			}
		}
		
		var neighbors = new GridCell[8];
		return neighbors;
	}

	/// <summary>
	/// A neighbour counts only when both sides agree: this module snaps toward it, and its module
	/// requires the opposite direction. Each result is stored at its direction's numeric value, and
	/// directions leading off the grid are skipped.
	/// </summary>
	public GridCell[] GetGridNeighbors(ShipModuleSB module, Point gridPosition)
	{
		var neighbors = new GridCell[8];
		for (int index = 0; index < module.SnapDirections.Length; index++)
		{
			var snapDirection = module.SnapDirections[index];
			var oppositeDirection = CellSnapPoint.Flip(snapDirection);
			var position = gridPosition + Point.GetOffset(snapDirection);
			if (!ShipBuilderGrid.IsValidPosition(position))
			{
				continue;
			}
			
			var neighbor = Grid.cells[position.x, position.y].Module;
			if (neighbor != null && neighbor.RequiresDirection(oppositeDirection))
			{
				neighbors[(int)snapDirection] = Grid.cells[position.x, position.y];
			}
		}
		
		return neighbors;
	}
	
	/// <summary>
	/// Applies the same linking rule as GetGridNeighbors but returns the modules instead of the
	/// cells.
	/// </summary>
	public ShipModuleSB[] GetModuleNeighbors(ShipModuleSB module, Point gridPosition)
	{
		var neighbors = new ShipModuleSB[8];
		for (int i = 0; i < module.SnapDirections.Length; i++)
		{
			var snapDirection = module.SnapDirections[i];
			var oppositeDirection = CellSnapPoint.Flip(snapDirection);
			var position = gridPosition + Point.GetOffset(snapDirection);
			if (!ShipBuilderGrid.IsValidPosition(position))
			{
				continue;
			}
			
			var neighbor = Grid.cells[position.x, position.y].Module;
			if (neighbor != null && neighbor.RequiresDirection(oppositeDirection))
			{
				neighbors[(int)snapDirection] = neighbor;
			}
		}
		
		return neighbors;
	}
	
	public bool IsConnectedToRoot(Point gridPosition)
	{
		return IsConnectedToRoot(gridPosition, null);
	}
	
	/// <summary>
	/// True only if every position reaches the cabin; an empty list gives true.
	/// </summary>
	public bool IsConnectedToRoot(List<Point> gridPositions)
	{
		var connected = true;
		foreach (var position in gridPositions)
		{
			if (!IsConnectedToRoot(position))
			{
				connected = false;
				break;
			}
		}
		
		return connected;
	}
	
	/// <summary>
	/// Runs a breadth-first search from the cell toward any cabin part, treating ignore as removed
	/// so callers can ask whether a path exists without that cell. The position is indexed without
	/// a bounds check, so it must be valid.
	/// </summary>
	private bool IsConnectedToRoot(Point gridPosition, GridCell ignore)
	{
		var visited = new List<GridCell>();
		var queue = new Queue<GridCell>();
		var cell = Grid.cells[gridPosition.x, gridPosition.y];
		
		if (cell.Module == null)
		{
			return false;
		}
		
		if (cell.Module.IsCabin)
		{
			return true;
		}
		
		queue.Enqueue(cell);
		while (queue.Count > 0)
		{
			var current = queue.Dequeue();
			if (current.Module.IsCabin)
			{
				return true;
			}
			
			visited.Add(current);
			var neighbors = GetGridNeighbors(current.Module, current.GridPosition);
			for (int i = 0; i < neighbors.Length; i++)
			{
				if (neighbors[i] != null && neighbors[i] != ignore && !visited.Contains(neighbors[i]))
				{
					queue.Enqueue(neighbors[i]);
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Walks breadth-first through the branch leaving rootCell in direction and mirrors it into
	/// moduleCollection. rootCell is marked visited first, so the walk cannot pass back through the
	/// starting module. Callers pass only directions whose neighbour cannot reach the cabin without
	/// rootCell, so reaching a cabin part breaks that rule and throws.
	/// </summary>
	private void GetBranch(GridCell rootCell, ShipModuleCollection moduleCollection, SnapDirection direction)
	{
		var visited = new List<Node>();
		var queue = new Queue<Node>();
		
		var neighbors = GetGridNeighbors(rootCell.Module, rootCell.GridPosition);
		var neighbor = neighbors[(int)direction];
		// If an earlier branch already collected this neighbour, only the link from the root is
		// recorded.
		if (moduleCollection.Contains(neighbor.Module))
		{
			moduleCollection.Root.AddNeighbor(neighbor.Module, direction);
			return;
		}
		
		var node = moduleCollection.Root.AddNeighbor(neighbor.Module, direction);
		visited.Add(new Node(rootCell, moduleCollection.Root));
		queue.Enqueue(new Node(neighbor, node));

		while (queue.Count > 0)
		{
			var current = queue.Dequeue();
			if (current.Cell.Module.IsCabin)
			{
				throw new Exception("Invalid usage of AddBranch");
			}
			
			visited.Add(current);

			neighbors = GetGridNeighbors(current.Cell.Module, current.Cell.GridPosition);
			for (int i = 0; i < neighbors.Length; i++)
			{
				neighbor = neighbors[i];
				if (neighbor != null && neighbor.Module != null)
				{
					// Edges are added even toward visited cells, so links that close loops are
					// kept; the probe then decides whether the cell is walked further.
					node = current.CollectionNode.AddNeighbor(neighbor.Module, (SnapDirection)i);
					var probe = Node.TestNode(neighbor);
					if (!visited.Contains(probe) && !queue.Contains(probe))
					{
						queue.Enqueue(new Node(neighbor, node));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Equality compares only the grid position, so visited.Contains and queue.Contains match on
	/// cell alone and ignore the collection node.
	/// </summary>
	private struct Node : IEquatable<Node>
	{
		public GridCell Cell;
		public ShipModuleCollection.Node CollectionNode;
		public Node(GridCell cell, ShipModuleCollection.Node collectionNode)
		{
			Cell = cell;
			CollectionNode = collectionNode;
		}
		
		bool IEquatable<Node>.Equals(Node other)
		{
			// Hack: We only test if they point at the same cell.
			return Cell.GridPosition == other.Cell.GridPosition;
		}
		
		/// <summary>
		/// Builds a probe for the Contains checks; its null CollectionNode does not matter because
		/// equality compares positions only.
		/// </summary>
		public static Node TestNode(GridCell cell)
		{
			var node = new Node(cell, null);
			return node;
		}
	}
}
