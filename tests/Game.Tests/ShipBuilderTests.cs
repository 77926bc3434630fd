/*
 * Tests for the ship builder: placing toolbox modules against the cabin, module counts, undo and
 * redo, dragging groups, rotating a held module, the blueprint handed back on exit, and a repair
 * pod building a ship. The constructor loads a scene made by TestSupport.ShipBuilderScene into
 * builder and leaves one fresh profile selected, whose toolbox counts the tests read through
 * ToolboxModule. Tests work in grid cells. ScreenOf turns a cell into a screen point, Click
 * presses and releases the mouse there over two frames, and ModuleAt asks the controller for the
 * module under that point.
 */
using System;
using UnityEngine;
using Xunit;

public class ShipBuilderTests
{
	private ShipBuilder builder;
	/// <summary>
	/// The callback given to EnterBuilderMode fills this with the blueprint the builder hands back
	/// on exit.
	/// </summary>
	private ShipBlueprint returned;

	public ShipBuilderTests()
	{
		TestSupport.ResetWithNewHome();
		Engine.AddScene(0, "Builder", () => builder = TestSupport.ShipBuilderScene());
		Application.LoadLevel(0);
		Profiles.Initialize();
		// A fresh profile (its default modules: two ModuleJ, four RocketSmall) and no other.
		Profiles.CreateProfile("Pilot" + DateTime.Now.Ticks % 100000000, true);
		// ToArray takes a copy first, so DeleteProfile can change PlayerProfiles during the loop
		// without breaking the enumeration.
		foreach (var profile in Profiles.PlayerProfiles.ToArray())
		{
			if (profile != Profiles.SelectedProfile)
			{
				Profiles.DeleteProfile(profile);
			}
		}
	}

	private ShipBuilderController Controller
	{
		get { return builder.Controller; }
	}

	private void Enter(bool unlimitedModules)
	{
		// One step after entering lets the builder take the mode before the test acts.
		builder.EnterBuilderMode(bp => returned = bp, null, null, unlimitedModules, new Texture2D(4, 4));
		Engine.Step();
	}

	private ShipBuilderModuleTracker.Module ToolboxModule(string name)
	{
		// List.Find returns null if no available module has that name.
		return Profiles.GetAvailableModules().Find(m => m.ShipModule.Blueprint.Name == name);
	}

	private ShipModuleSB ModuleAt(int x, int y)
	{
		return Controller.GetModule(ScreenOf(x, y));
	}

	private Point ScreenOf(int x, int y)
	{
		return new Point(builder.Grid.GetScreenFromGrid(new Point(x, y)));
	}

	private void MoveCursorTo(int x, int y)
	{
		Cursor.Position = ScreenOf(x, y);
	}

	private void Click(int x, int y)
	{
		MoveCursorTo(x, y);
		Engine.PressMouse(0);
		Engine.Step();
		Engine.ReleaseMouse(0);
		Engine.Step();
	}

	// Cabin3x3 fills cells 9..11 on both axes; ModuleJ snaps up and left, so (12, 10) meets the
	// cabin's right side.
	private void PlaceFromToolbox(string name, int x, int y, int leftTurns = 0)
	{
		Controller.Clone(ToolboxModule(name).ShipModule);
		// Each left turn is 45 degrees, so 2 turns make 90 and 4 make 180.
		for (int i = 0; i < leftTurns; i++)
		{
			Controller.RotateReplace(Cursor.Position, true);
		}
		Click(x, y);
	}

	[Fact]
	public void PlacingAToolboxModuleNextToTheCabin_SnapsItAndLowersItsCountByOne()
	{
		Enter(false);
		var module = ToolboxModule("ModuleJ");
		int before = module.CurrentAvailable;

		PlaceFromToolbox("ModuleJ", 12, 10);

		Assert.Equal("ModuleJ", ModuleAt(12, 10).Blueprint.Name);
		Assert.Equal(ShipModuleSB.Status.Snapped, ModuleAt(12, 10).RenderStatus);
		Assert.False(Controller.HasModulesSelected);
		// Placing lowers both the current and the expected count by one.
		Assert.Equal(before - 1, module.CurrentAvailable);
		Assert.Equal(before - 1, module.ExpectedAvailable);
	}

	[Fact]
	public void AModuleThatWouldNotConnectToTheCabin_IsRefusedAndItsCountReturnsWhenDiscarded()
	{
		Enter(false);
		var module = ToolboxModule("ModuleJ");
		int before = module.ExpectedAvailable;

		PlaceFromToolbox("ModuleJ", 10, 12);   // above the cabin: ModuleJ has no bottom snap
		Click(15, 15);                         // nowhere near the ship

		Assert.Null(ModuleAt(10, 12));
		Assert.Null(ModuleAt(15, 15));
		Assert.True(Controller.HasModulesSelected);
		// While it is still held, the refused module counts against the expected total.
		Assert.Equal(before - 1, module.ExpectedAvailable);

		// Discarding with true gives back the held module's count.
		Controller.DiscardSelection(true);
		Assert.Equal(before, module.ExpectedAvailable);
	}

	[Fact]
	public void ModuleCounts_NeverGoBelowZero()
	{
		Enter(false);
		var module = ToolboxModule("ModuleJ");
		PlaceFromToolbox("ModuleJ", 12, 10);
		// The profile starts with two ModuleJ, so this second placement uses the last one.
		PlaceFromToolbox("ModuleJ", 10, 12, 4);   // turned 180 degrees: snaps down onto the cabin
		Assert.False(Controller.HasModulesSelected);
		Assert.Equal(0, module.ExpectedAvailable);

		// With none left, Clone picks up nothing and the count stays at 0.
		Controller.Clone(module.ShipModule);

		Assert.False(Controller.HasModulesSelected);
		Assert.Equal(0, module.ExpectedAvailable);
	}

	[Fact]
	public void UndoThenRedo_RestoresTheShipExactly()
	{
		Enter(false);
		var start = Controller.GetCurrentBlueprint();
		PlaceFromToolbox("ModuleJ", 12, 10);
		var placed = Controller.GetCurrentBlueprint();

		Controller.Undo();
		// Assert.Same, not just equality: undo brings back the very blueprint object held before
		// placing, and the count returns to the profile's 2.
		Assert.Same(start, Controller.GetCurrentBlueprint());
		Assert.Null(ModuleAt(12, 10));
		Assert.Equal(2, ToolboxModule("ModuleJ").CurrentAvailable);

		Controller.Redo();
		Assert.Same(placed, Controller.GetCurrentBlueprint());
		Assert.Equal("ModuleJ", ModuleAt(12, 10).Blueprint.Name);
		Assert.Equal(1, ToolboxModule("ModuleJ").CurrentAvailable);
	}

	[Fact]
	public void GrabbingALeafGroup_MovesTheWholeGroup()
	{
		Enter(true);
		// The cabin's centre is cell (10, 10), so ModuleI at offsets (0, 2) and (0, 3) sits at
		// cells (10, 12) and (10, 13).
		var ship = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint("Standard", "Cabin3x3"));
		ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleI"), new Point(0, 2));
		ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleI"), new Point(0, 3));
		Controller.ReplaceCurrentShip(ship, true);
		var lower = ModuleAt(10, 12);
		var upper = ModuleAt(10, 13);

		MoveCursorTo(10, 12);
		Engine.PressMouse(0);
		Engine.Step();
		// Pressing on the lower ModuleI selects it and the one hanging from it, two modules in
		// all.
		Assert.Equal(2, Controller.GetModules().Count);
		MoveCursorTo(9, 12);
		Engine.ReleaseMouse(0);
		Engine.Step();

		// Releasing one cell to the left moves both modules by (−1, 0) and leaves their old cells
		// empty.
		Assert.Same(lower, ModuleAt(9, 12));
		Assert.Same(upper, ModuleAt(9, 13));
		Assert.Null(ModuleAt(10, 12));
		Assert.Null(ModuleAt(10, 13));
	}

	[Fact]
	public void RotatingAHeldModule_TurnsItIn45DegreeStepsAndWraps()
	{
		Enter(true);
		Controller.Clone(ToolboxModule("ModuleJ").ShipModule);
		var held = Controller.GetModules()[0];

		Engine.PressButton("RotateLeft");
		Engine.Step();
		Assert.Equal(Rotation45._45, held.Rotation);

		Engine.PressButton("RotateRight");
		Engine.Step();
		Engine.PressButton("RotateRight");
		Engine.Step();
		// Two right presses go 45 → 0 → 315, wrapping below zero.
		Assert.Equal(Rotation45._315, held.Rotation);
		Assert.Equal(new[] { SnapDirection.TopRight, SnapDirection.TopLeft }, held.SnapDirections);
	}

	[Fact]
	public void TheBlueprintExitReturns_HoldsThePlacedModulesWithOffsetsAndRotations()
	{
		Enter(true);
		PlaceFromToolbox("ModuleJ", 10, 12, 2);   // turned 90 degrees: snaps down and left

		Engine.PressKey(KeyCode.Escape);
		Engine.Step();

		// Escape leaves build mode, passes the blueprint to the callback and clears the modules
		// from the grid.
		Assert.False(builder.InBuildMode);
		Assert.Null(ModuleAt(10, 12));
		var modules = new System.Collections.Generic.List<ShipBlueprint.ModuleBlueprint>();
		foreach (ShipBlueprint.ModuleBlueprint module in returned)
		{
			modules.Add(module);
		}
		// The default ship's three modules plus the placed ModuleJ make four, with the cabin
		// first.
		Assert.Equal(4, modules.Count);
		Assert.Equal("Cabin3x3", modules[0].Blueprint.Name);
		var placed = modules.Find(m => m.Blueprint.Name == "ModuleJ");
		// Cell (10, 12) relative to the cabin's centre cell (10, 10) gives offset (0, 2).
		Assert.Equal(new Point(0, 2), placed.Offset);
		Assert.Equal(Rotation45._90, placed.Blueprint.Rotation);
	}

	[Fact]
	public void RepairPod_BuildsTheShipOfTheBlueprintAtThePodAndHandsItToTheCamera()
	{
		var pod = new GameObject("RepairPod").AddComponent<RepairPod>();
		pod.transform.position = new Vector3(30, 5, 0);
		var follow = new GameObject("Follow").AddComponent<SmoothCameraFollow>();

		pod.ConstructShip(ShipBlueprint.LoadDefaultShip(), follow);
		Engine.Step();

		var ship = follow.target.GetComponent<ShipIdentifier>();
		Assert.Same(follow, ship.FollowingCamera);
		// The ship is built from the three-module default blueprint at the pod's x of 30, and its
		// body has a mass above zero.
		Assert.Equal(3, ship.GetComponentsInChildren(typeof(ShipModule)).Length);
		Assert.Equal(30f, ship.transform.position.x);
		Assert.True(ship.rigidbody.mass > 0);
	}
}
