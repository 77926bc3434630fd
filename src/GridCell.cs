using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of the ship-builder grid. Its 8 snap points and 8 connection slots are shared with the
/// neighbouring cells, so a module snapped here is seen by the modules around it.
/// </summary>
public class GridCell
{
	public readonly Point GridPosition;
	public ShipModuleSB Module;

	private CellSnapPoint[] connectors;
	private CellConnectionSlot[] slots;
	private SnapDirection[] usedDirections;

	public GridCell(CellSnapPoint[] connectors, CellConnectionSlot[] slots, Point gridPosition)
	{
		this.connectors = connectors;
		this.slots = slots;
		GridPosition = gridPosition;
	}

	/// <summary>
	/// The cell is empty and no snap point of the module would cross a diagonal link already made
	/// through the same corner.
	/// </summary>
	public bool CanSnapModule(ShipModuleSB module)
	{
		if (Module != null)
		{
			return false;
		}

		foreach (var direction in module.SnapDirections)
		{
			if (connectors[(int)direction].IsBlocked)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Like CanSnapModule, and at least one snap point of the module meets a neighbour that snaps
	/// back to it.
	/// </summary>
	public bool CanAttachModule(ShipModuleSB module)
	{
		if (!CanSnapModule(module))
		{
			return false;
		}

		foreach (var direction in module.SnapDirections)
		{
			if (connectors[(int)direction].Users.Count > 0)
			{
				return true;
			}
		}

		return false;
	}

	public bool SnapModule(ShipModuleSB module, bool force)
	{
		if (!force && !CanSnapModule(module))
		{
			return false;
		}

		Module = module;
		module.AttachedCell = this;
		usedDirections = (SnapDirection[])module.SnapDirections.Clone();
		foreach (var direction in usedDirections)
		{
			connectors[(int)direction].Users.Add(module);
		}

		if (module.ExtraConnectionsSlots != null)
		{
			foreach (var slot in module.ExtraConnectionsSlots)
			{
				slots[(int)slot].Module = module;
			}
		}

		return true;
	}

	public void RemoveModule()
	{
		if (Module == null)
		{
			return;
		}

		foreach (var direction in usedDirections)
		{
			connectors[(int)direction].Users.Remove(Module);
		}

		foreach (var slot in slots)
		{
			if (slot.Module == Module)
			{
				slot.Module = null;
			}
		}

		Module.AttachedCell = null;
		Module = null;
		usedDirections = null;
	}
}
