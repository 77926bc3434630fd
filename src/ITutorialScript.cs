using System;
using UnityEngine;

/// <summary>
/// Base of the ship-builder tutorials (an abstract asset despite the name). ShipBuilder sets
/// Controller, Grid and GUI, then calls Initialize, Update each frame and Cleanup; the tutorial
/// reports its end through OnTutorialDone.
/// </summary>
public abstract class ITutorialScript : ScriptableObject
{
	[Serializable]
	public class WindowPositions
	{
		public Rect Position;
	}

	protected ShipBuilderController controller;
	protected ShipBuilderGrid grid;
	protected ShipBuilderGui gui;

	public event Action OnTutorialDone;

	public ShipBuilderController Controller
	{
		get { return controller; }
		set { controller = value; }
	}

	public ShipBuilderGrid Grid
	{
		get { return grid; }
		set { grid = value; }
	}

	public ShipBuilderGui GUI
	{
		get { return gui; }
		set { gui = value; }
	}

	public abstract void Initialize();

	public abstract void Update();

	public abstract void Cleanup();

	protected void TutorialDone()
	{
		if (OnTutorialDone != null)
		{
			OnTutorialDone();
		}
	}

	/// <summary>
	/// Leaves only the module buttons and putting modules down: no toolbar, hot keys, grabbing,
	/// cloning or rotating.
	/// </summary>
	protected void EnableGUIModule()
	{
		EnableAll();
		gui.DisableHotKeys = true;
		gui.DisableUndoRedo = true;
		gui.DisableSaveLoad = true;
		gui.DisableClone = true;
		gui.DisableGroupGrab = true;
		gui.DisableGrab = true;
		gui.DisableRotate = true;
		gui.DisableToolbarButtons = true;
	}

	protected void EnableAll()
	{
		gui.BlockInput = false;
		gui.DisableHotKeys = false;
		gui.DisableUndoRedo = false;
		gui.DisableSaveLoad = false;
		gui.DisableHoverEffects = false;
		gui.DisableClone = false;
		gui.DisableGroupGrab = false;
		gui.DisableGrab = false;
		gui.DisableRotate = false;
		gui.DisableToolbarButtons = false;
		gui.DisableModuleButtons = false;
	}
}
