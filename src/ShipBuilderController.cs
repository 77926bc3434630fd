using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Edits the ship on the builder grid. The ship lives in a ShipBuilderHistory (one Do per applied
/// change); the grid always shows the history's current blueprint plus nothing else, while the
/// modules held by the cursor are kept apart until they are put down or discarded.
/// </summary>
public class ShipBuilderController : MonoBehaviour
{
	public ShipBuilderGrid Grid;
	public bool ShowGhostModule = true;
	public bool ShowRealModule;

	public event Action OnConfirmPlace;
	public event Action OnConfirmReplace;
	public event Action<ShipModuleSB> OnModuleRequireKeyBinding;
	public event Action<ShipModuleSB> OnModuleDiscarded;
	public event Action OnModuleMatched;
	public event Action OnModuleNotMatched;

	private ShipBuilderHistory history = new ShipBuilderHistory();
	private ShipBuilderGridGraph graph;

	// The held modules: selection links them (offsets from its root), held[i] is the module of the
	// i-th node, a copy of it when cloning. placing: the modules are new to the ship (toolbox or
	// clone) rather than taken from it.
	private ShipModuleCollection selection;
	private List<ShipModuleSB> held = new List<ShipModuleSB>();
	private bool placing;
	private Point anchor;

	private List<ShipModuleSB> hovered = new List<ShipModuleSB>();
	private ShipModuleBlueprint target;
	private Point targetPosition;

	public bool HasModulesSelected
	{
		get { return held.Count > 0; }
	}

	private ShipBuilderModuleTracker Tracker
	{
		get { return Profiles.ModuleTracker; }
	}

	private ShipBuilderGridGraph Graph
	{
		get
		{
			if (graph == null)
			{
				graph = GetComponent<ShipBuilderGridGraph>() ?? gameObject.AddComponent<ShipBuilderGridGraph>();
				graph.Grid = Grid;
			}
			return graph;
		}
	}

	public void EnterShipBuilder(ShipBlueprint blueprint)
	{
		if (!Tracker.CanAfford(blueprint))
		{
			Debug.LogWarning("Can't afford the ship " + blueprint.Name);
			blueprint = ShipBlueprint.LoadDefaultShip();
		}
		history = new ShipBuilderHistory(blueprint);
		Rebuild();
	}

	public ShipBlueprint ExitShipBuilder()
	{
		DiscardSelection(true);
		ClearHover();
		target = null;
		Grid.Clear();
		return GetCurrentBlueprint().Clone();
	}

	public ShipBlueprint GetCurrentBlueprint()
	{
		return history.CurrentBlueprint;
	}

	/// <summary>
	/// Shows another ship. undoable: the replacement is one step of the history; otherwise the
	/// history starts again from this ship.
	/// </summary>
	public void ReplaceCurrentShip(ShipBlueprint blueprint, bool undoable)
	{
		DiscardSelection(true);
		if (!Tracker.CanAfford(blueprint))
		{
			Debug.LogWarning("Can't afford the ship " + blueprint.Name);
			return;
		}

		if (!undoable)
		{
			history.Clear();
		}
		history.Do(blueprint);
		Rebuild();
	}

	public void Undo()
	{
		DiscardSelection(true);
		history.Undo();
		Rebuild();
	}

	public void Redo()
	{
		DiscardSelection(true);
		history.Redo();
		Rebuild();
	}

	public List<ShipModuleSB> GetModules()
	{
		return new List<ShipModuleSB>(held);
	}

	public ShipModuleSB GetModule(Point screenPosition)
	{
		var cell = GetCell(Grid.GetGridPosition(screenPosition));
		return cell == null ? null : cell.Module;
	}

	/// <summary>
	/// Takes a copy of a toolbox module (one of the tracker's) into the cursor.
	/// </summary>
	public void Clone(ShipModuleSB module)
	{
		DiscardSelection(true);
		var copy = module.Blueprint.CreateShipBuilderModule(Grid.shipPartsFolder.transform);
		Hold(new ShipModuleCollection(module), new List<ShipModuleSB> { copy }, true);
	}

	public void Clone(Point screenPosition)
	{
		var module = GetModule(screenPosition);
		if (HasModulesSelected || module == null || module.IsCabin)
		{
			return;
		}
		var copy = module.Blueprint.CreateShipBuilderModule(Grid.shipPartsFolder.transform);
		Hold(new ShipModuleCollection(module), new List<ShipModuleSB> { copy }, true);
	}

	public void CloneGroup(Point screenPosition)
	{
		var group = HasModulesSelected ? null : Graph.GetLeafGroup(Grid.GetGridPosition(screenPosition), false);
		if (group == null)
		{
			return;
		}
		var copies = new List<ShipModuleSB>();
		foreach (ShipModuleCollection.Node node in group)
		{
			copies.Add(node.Module.Blueprint.CreateShipBuilderModule(Grid.shipPartsFolder.transform));
		}
		Hold(group, copies, true);
	}

	/// <summary>
	/// Picks up the module under the cursor alone; only a leaf can go without splitting the ship.
	/// </summary>
	public void GrabSingle(Point screenPosition)
	{
		var position = Grid.GetGridPosition(screenPosition);
		if (HasModulesSelected || !Graph.IsLeaf(position))
		{
			return;
		}
		var module = Grid.RemoveModule(position, false);
		Hold(new ShipModuleCollection(module), new List<ShipModuleSB> { module }, false);
	}

	/// <summary>
	/// Picks up the module under the cursor with every branch that would lose the cabin without it.
	/// </summary>
	public void GrabGroup(Point screenPosition)
	{
		var group = HasModulesSelected ? null : Graph.GetLeafGroup(Grid.GetGridPosition(screenPosition), true);
		if (group == null)
		{
			return;
		}
		var modules = new List<ShipModuleSB>();
		foreach (ShipModuleCollection.Node node in group)
		{
			modules.Add(node.Module);
		}
		Hold(group, modules, false);
	}

	/// <summary>
	/// The held modules follow the cursor; their ghosts show the cells they would snap to.
	/// </summary>
	public void MoveToReplace(Point screenPosition)
	{
		if (!HasModulesSelected)
		{
			return;
		}
		anchor = Grid.GetGridPosition(screenPosition);
		var cursor = Grid.GetLocalPositionFromScreen(screenPosition);
		var status = CanPlace(anchor) ? ShipModuleSB.Status.Valid : ShipModuleSB.Status.Invalid;
		int i = 0;
		foreach (ShipModuleCollection.Node node in selection)
		{
			var module = held[i++];
			module.SetPosition(cursor + ShipBuilderGrid.GetWorldOffset(node.Offset),
				ShipBuilderGrid.GetLocalPositionFromGrid(anchor + node.Offset));
			module.RenderStatus = status;
			module.SetVisible(ShowRealModule, ShowGhostModule);
		}
	}

	/// <summary>
	/// Turns the held modules 45 degrees, counter-clockwise when left.
	/// </summary>
	public void RotateReplace(Point screenPosition, bool left)
	{
		if (!HasModulesSelected)
		{
			return;
		}
		int step = left ? 1 : -1;
		selection.Rotate(step);
		foreach (var module in held)
		{
			module.Rotation = module.Rotation + step;
		}
		MoveToReplace(screenPosition);
	}

	/// <summary>
	/// Puts the held modules down at the cursor when the grid takes them there; the change is
	/// applied after OnConfirmPlace / OnConfirmReplace. Off the grid, held modules are discarded
	/// (modules taken from the ship leave it); on a cell that does not fit, taken modules go back.
	/// </summary>
	public void Replace(Point screenPosition)
	{
		if (!HasModulesSelected)
		{
			return;
		}
		anchor = Grid.GetGridPosition(screenPosition);
		if (CanPlace(anchor))
		{
			var confirm = placing ? OnConfirmPlace : OnConfirmReplace;
			if (confirm != null)
			{
				confirm();
			}
			else if (placing)
			{
				ApplyPlace();
			}
			else
			{
				ApplyReplace();
			}
		}
		else if (!ShipBuilderGrid.IsValidPosition(anchor))
		{
			DiscardSelection(false);
		}
		else if (!placing)
		{
			DiscardSelection(true);
		}
	}

	public void ApplyPlace()
	{
		var placed = PutDown();
		if (placed == null)
		{
			return;
		}
		foreach (var module in placed)
		{
			if (module.RequireKeyBinding && string.IsNullOrEmpty(module.Blueprint.OldKeyBinding))
			{
				if (OnModuleRequireKeyBinding != null)
				{
					OnModuleRequireKeyBinding(module);
				}
				break;
			}
		}
	}

	public void ApplyReplace()
	{
		PutDown();
	}

	/// <summary>
	/// Drops the held modules. New modules vanish and their counts return; modules taken from the
	/// ship go back where they were (restore) or leave the ship and return to the tracker.
	/// </summary>
	public void DiscardSelection(bool restore)
	{
		if (!HasModulesSelected)
		{
			return;
		}
		var discarded = held;
		held = new List<ShipModuleSB>();
		selection = null;
		foreach (var module in discarded)
		{
			module.DestroySelf();
		}

		if (!placing && !restore)
		{
			Commit();
		}
		else if (!placing)
		{
			Rebuild();
		}
		else
		{
			Tracker.DiscardChanges();
		}

		if (OnModuleDiscarded != null)
		{
			OnModuleDiscarded(discarded[0]);
		}
		if (target != null && OnModuleNotMatched != null)
		{
			OnModuleNotMatched();
		}
	}

	/// <summary>
	/// Records a change made to a placed module (its key binding) as a step of the history.
	/// </summary>
	internal void ModuleChanged()
	{
		Commit();
	}

	public void SetTargetModule(Point gridPosition, ShipModuleBlueprint blueprint)
	{
		targetPosition = gridPosition;
		target = blueprint;
	}

	public void RemoveTarget()
	{
		target = null;
	}

	public void ShowGroupCloneEffect(Point screenPosition)
	{
		ShowGroupEffect(screenPosition, ShipModuleSB.Status.CloneHover);
	}

	public void ShowGroupGrabEffect(Point screenPosition)
	{
		ShowGroupEffect(screenPosition, ShipModuleSB.Status.GrabHover);
	}

	public void ShowSingleCloneEffect(Point screenPosition)
	{
		ShowSingleEffect(screenPosition, ShipModuleSB.Status.CloneHover);
	}

	public void ShowSingleGrabEffect(Point screenPosition)
	{
		ShowSingleEffect(screenPosition, ShipModuleSB.Status.GrabHover);
	}

	private void ShowGroupEffect(Point screenPosition, ShipModuleSB.Status status)
	{
		ClearHover();
		var group = HasModulesSelected ? null : Graph.GetLeafGroup(Grid.GetGridPosition(screenPosition), false);
		if (group != null)
		{
			foreach (ShipModuleCollection.Node node in group)
			{
				Hover(node.Module, status);
			}
		}
	}

	private void ShowSingleEffect(Point screenPosition, ShipModuleSB.Status status)
	{
		ClearHover();
		var module = HasModulesSelected ? null : GetModule(screenPosition);
		if (module != null && !module.IsCabin)
		{
			Hover(module, status);
		}
	}

	private void Hover(ShipModuleSB module, ShipModuleSB.Status status)
	{
		module.RenderStatus = status;
		hovered.Add(module);
	}

	private void ClearHover()
	{
		foreach (var module in hovered)
		{
			if (module != null && module.AttachedCell != null)
			{
				module.RenderStatus = ShipModuleSB.Status.Snapped;
			}
		}
		hovered.Clear();
	}

	/// <summary>
	/// New modules are taken from the tracker's counts first; none are held when they run out.
	/// </summary>
	private void Hold(ShipModuleCollection group, List<ShipModuleSB> modules, bool isNew)
	{
		ClearHover();
		if (isNew)
		{
			foreach (var module in modules)
			{
				Tracker.ChangeExpectedAvailable(module, -1);
			}
			if (!Tracker.CanAffordExpected())
			{
				Tracker.DiscardChanges();
				foreach (var module in modules)
				{
					module.DestroySelf();
				}
				return;
			}
		}

		selection = group;
		held = modules;
		placing = isNew;
		foreach (var module in held)
		{
			module.transform.parent = Grid.shipPartsFolder.transform;
			module.SetVisible(ShowRealModule, ShowGhostModule);
		}
	}

	/// <summary>
	/// True when every held module snaps at anchor plus its offset and the ship, with them, stays
	/// connected to the cabin. The modules are snapped for the test and taken out again.
	/// </summary>
	private bool CanPlace(Point at)
	{
		var positions = new List<Point>();
		bool fits = true;
		int i = 0;
		foreach (ShipModuleCollection.Node node in selection)
		{
			var position = at + node.Offset;
			if (!Grid.SnapModule(position, held[i++], false))
			{
				fits = false;
				break;
			}
			positions.Add(position);
		}

		if (fits)
		{
			fits = Graph.IsConnectedToRoot(positions);
		}

		foreach (var position in positions)
		{
			Grid.RemoveModule(position, false);
		}
		return fits;
	}

	private List<ShipModuleSB> PutDown()
	{
		if (!HasModulesSelected || !CanPlace(anchor))
		{
			return null;
		}
		var placed = held;
		int i = 0;
		foreach (ShipModuleCollection.Node node in selection)
		{
			var module = placed[i++];
			Grid.SnapModule(anchor + node.Offset, module, true);
			module.SetVisible(true, false);
		}
		held = new List<ShipModuleSB>();
		selection = null;
		Commit();

		if (target != null)
		{
			var cell = GetCell(targetPosition);
			bool matched = cell != null && cell.Module != null && placed.Contains(cell.Module)
				&& cell.Module.Blueprint.ModuleEquals(target) && cell.Module.Rotation == target.Rotation;
			var report = matched ? OnModuleMatched : OnModuleNotMatched;
			if (report != null)
			{
				report();
			}
		}
		return placed;
	}

	/// <summary>
	/// Makes the ship on the grid the next step of the history (unless nothing changed) and brings
	/// the tracker's counts in line with it.
	/// </summary>
	private void Commit()
	{
		var current = GetCurrentBlueprint();
		var cabin = Grid.cabin;
		var blueprint = ShipBlueprint.CreateFromScratch(cabin.Blueprint);
		for (int x = 0; x < ShipBuilderGrid.Width; x++)
		{
			for (int y = 0; y < ShipBuilderGrid.Height; y++)
			{
				var module = Grid.cells[x, y].Module;
				if (module != null && !module.IsCabin)
				{
					blueprint.AddModule(module.Blueprint, new Point(x, y) - Grid.CabinPosition);
				}
			}
		}
		blueprint.Name = current.Name;

		if (!((IEquatable<ShipBlueprint>)blueprint).Equals(current))
		{
			history.Do(blueprint);
		}
		Tracker.Reset(GetCurrentBlueprint());
	}

	/// <summary>
	/// Builds the history's current blueprint on the grid: cabins first (adding one clears the
	/// grid), then every module at the cabin position plus its offset.
	/// </summary>
	private void Rebuild()
	{
		ClearHover();
		Grid.Clear();
		var blueprint = GetCurrentBlueprint();
		foreach (ShipBlueprint.ModuleBlueprint entry in blueprint)
		{
			if (entry.Blueprint.GetShipPartType() == ShipPart.Cabin)
			{
				Grid.AddCabin(entry.Blueprint.CreateShipBuilderCabin());
			}
		}
		foreach (ShipBlueprint.ModuleBlueprint entry in blueprint)
		{
			if (entry.Blueprint.GetShipPartType() != ShipPart.Cabin)
			{
				var module = entry.Blueprint.CreateShipBuilderModule(Grid.shipPartsFolder.transform);
				Grid.UnsafeSnapModule(Grid.CabinPosition + entry.Offset, module, true);
			}
		}
		Tracker.Reset(blueprint);
	}

	private GridCell GetCell(Point gridPosition)
	{
		return ShipBuilderGrid.IsValidPosition(gridPosition) ? Grid.cells[gridPosition.x, gridPosition.y] : null;
	}
}
