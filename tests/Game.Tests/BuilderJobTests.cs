/*
 * Each test starts from ResetWithNewHome with a scene 0 whose build hands back the ShipBuilder, a
 * new profile, and a builder already in build mode whose exit callback stores the handed-back
 * blueprint in returned. Grid cells become screen points through builder.Grid, so the cursor and
 * module lookups follow the builder's own mapping. Screen checks read Engine.Screen at the index
 * Line gives and take the text between the first pair of double quotes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.StartOfText;

// The ship builder as a player works it: the toolbar and toolbox through clicks, the grid through
// the cursor and mouse buttons, keys through presses. A fresh profile owns two ModuleJ and four
// RocketSmall; the default ship (cabin, rockets "left" and "right" below it) uses two rockets.
public class BuilderJobTests
{
	ShipBuilder builder;
	/// <summary>
	/// Set by the exit callback given to EnterBuilderMode; it stays null until the builder is left.
	/// </summary>
	ShipBlueprint returned;

	public BuilderJobTests()
	{
		ResetWithNewHome();
		// builder is set only when scene 0 is built, so LoadLevel has to come before any use of
		// it.
		Engine.AddScene(0, "Builder", () => builder = ShipBuilderScene());
		Application.LoadLevel(0);
		Profiles.Initialize();
		Profiles.CreateProfile("Pilot", true);
		builder.EnterBuilderMode(bp => returned = bp, null, null, false, new Texture2D(4, 4));
		Engine.Step(2);
	}

	ShipBuilderController Controller
	{
		get { return builder.Controller; }
	}

	ShipModuleSB ModuleAt(int x, int y)
	{
		// GetModule takes a screen point, so the cell goes through the grid's screen mapping
		// first.
		return Controller.GetModule(new Point(builder.Grid.GetScreenFromGrid(new Point(x, y))));
	}

	/// <summary>
	/// Press and release fall on separate steps, so the builder sees a whole click; button 1 is the
	/// right button.
	/// </summary>
	void MouseAt(int x, int y, int button = 0)
	{
		Cursor.Position = new Point(builder.Grid.GetScreenFromGrid(new Point(x, y)));
		Engine.PressMouse(button);
		Engine.Step();
		Engine.ReleaseMouse(button);
		Engine.Step();
	}

	// Dragged from the toolbox's ModuleJ item, the button under the "Modules" heading (its count is
	// drawn over it), and dropped on the cell.
	void PlaceModuleJ(int x, int y)
	{
		// The button is held before the item is clicked and let go over the cell, so the pick-up
		// comes before the drop.
		Engine.PressMouse(0);
		Engine.Click(Line("Modules") + 1);
		Engine.Step();
		Cursor.Position = new Point(builder.Grid.GetScreenFromGrid(new Point(x, y)));
		Engine.ReleaseMouse(0);
		Engine.Step(2);
	}

	[Fact]
	public void J32_AToolboxItemPicksUpItsModuleAndAGridClickPlacesItAndLowersTheCount()
	{
		// The count is the quoted text two lines below the heading: "2" for the profile's two
		// ModuleJ.
		Assert.Equal("2", Engine.Screen[Line("Modules") + 2].Split('"')[1]);
		PlaceModuleJ(12, 10);

		Assert.Equal("ModuleJ", ModuleAt(12, 10).Blueprint.Name);
		Assert.False(Controller.HasModulesSelected);
		// One ModuleJ is placed, so the count falls from 2 to 1.
		Assert.Equal("1", Engine.Screen[Line("Modules") + 2].Split('"')[1]);
	}

	[Fact]
	public void J34_UndoButtonAndCtrlYTakeTheShipBackAndForth()
	{
		PlaceModuleJ(12, 10);

		Click("UndoShipButton");
		Assert.Null(ModuleAt(12, 10));

		// Control stays held for both presses: Y brings the module back, then Z takes it away
		// again.
		Engine.HoldKey(KeyCode.LeftControl);
		Engine.PressKey(KeyCode.Y);
		Engine.Step(2);
		Assert.Equal("ModuleJ", ModuleAt(12, 10).Blueprint.Name);
		Engine.PressKey(KeyCode.Z);
		Engine.Step(2);
		Assert.Null(ModuleAt(12, 10));
	}

	[Fact]
	public void J35_RightClickOnARocketAsksForAKeyAndTheShipLeavesWithIt()
	{
		// Cell (9, 8) holds a default rocket, the one whose "left" binding the test expects to be
		// replaced.
		MouseAt(9, 8, 1);
		Line("Press the key that fires this rocket");

		Engine.PressKey(KeyCode.W);
		Engine.Step(2);
		Assert.False(OnScreen("Press the key"));
		Click("ExitShipButton");

		var keys = returned.Cast<ShipBlueprint.ModuleBlueprint>().Select(m => m.Blueprint.OldKeyBinding).ToList();
		Assert.Contains("w", keys);
		Assert.DoesNotContain("left", keys);
	}

	[Fact]
	public void J35_ANewRocketKeepsItsKeyPromptThroughEscapeUntilItGetsAKey()
	{
		Engine.PressMouse(0);
		// The item under the "Tools" heading is a new rocket, dropped at cell (10, 8).
		Engine.Click(Line("Tools") + 1);
		Engine.Step();
		Cursor.Position = new Point(builder.Grid.GetScreenFromGrid(new Point(10, 8)));
		Engine.ReleaseMouse(0);
		Engine.Step(2);
		Line("Press the key that fires this rocket");

		// Escape leaves the prompt up; only a key closes it.
		Key(KeyCode.Escape);
		Line("Press the key that fires this rocket");
		Key(KeyCode.W);
		Assert.False(OnScreen("Press the key"));
		Assert.True(builder.InBuildMode);
	}

	[Fact]
	public void J36_NewOnAChangedShipAsksToSaveAndNoLeavesALoneCabin()
	{
		PlaceModuleJ(12, 10);
		Click("NewShipButton");
		Line("Do you want to save your ship?");

		Click("ButtonNo");

		// Answering No leaves one module, the cabin.
		Assert.Equal(1, ModuleCount(Controller.GetCurrentBlueprint()));
		Assert.StartsWith("Untitled", Engine.Screen[Line("Untitled")].Split('"')[1]);
		// Nothing was saved: no ship is listed past the first.
		Assert.Empty(ShipBlueprint.LoadShips().Skip(1));
	}

	[Fact]
	public void J37_SaveOfTheDefaultShipAsksForANameThenSaveWritesWithoutAsking()
	{
		Click("SaveShipButton");
		Engine.Type(TextField(), "Lander");
		Engine.Step(2);
		Click("ButtonSave");
		// The title shows Lander without a star once saved; a change adds the star.
		Line("Lander\"");

		PlaceModuleJ(12, 10);
		Line("Lander*");
		Click("SaveShipButton");

		Line("Lander\"");
		Assert.True(ShipBlueprint.IsSameShip(Controller.GetCurrentBlueprint(), ShipBlueprint.LoadShip("Lander")));
		// Four modules: the cabin, its two rockets and the ModuleJ.
		Assert.Equal(4, ModuleCount(ShipBlueprint.LoadShip("Lander")));
	}

	[Fact]
	public void J37_AShipWithMoreModulesThanTheProfileOwnsIsNotLoadedAndEditingItOpensTheDefaultShip()
	{
		ShipBlueprint big = Lander();
		big.AddModule(new ShipModuleBlueprint("Standard", "ModuleJ"), new Point(2, 0));
		big.AddModule(new ShipModuleBlueprint("Standard", "ModuleJ"), new Point(-2, 0));
		big.Name = "Big";
		ShipBlueprint.SaveShip(big);

		Click("LoadShipButton");
		Click("Big");
		// Load stays disabled, and Return does not load the ship either.
		Line("ButtonLoadDisabled");
		Key(KeyCode.Return);
		Line("ButtonLoadDisabled");
		Click("ButtonExit");
		Line("DefaultShip*");

		Click("ExitShipButton");
		// Handed the same big ship, the builder opens the default ship instead.
		builder.EnterBuilderMode(bp => returned = bp, big, null, false, new Texture2D(4, 4));
		Engine.Step(2);
		Assert.True(builder.InBuildMode);
		Assert.True(ShipBlueprint.IsSameShip(ShipBlueprint.LoadDefaultShip(), Controller.GetCurrentBlueprint()));
	}

	[Fact]
	public void J39_HelpOpensOverTheBuilderAndEscapeClosesItWithoutLeaving()
	{
		Click("HelpShipButton");
		Line("Ship builder\n");

		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);

		Assert.False(OnScreen("Ship builder\n"));
		Assert.True(builder.InBuildMode);
	}

	[Fact]
	public void J40_TheExitButtonClosesTheBuilderAndHandsBackTheShip()
	{
		Click("ExitShipButton");

		Assert.False(builder.InBuildMode);
		// Three modules: the cabin and its two rockets.
		Assert.Equal(3, ModuleCount(returned));
		Assert.False(Camera.main.orthographic);
		Assert.False(OnScreen("ExitShipButton"));
	}

	[Fact]
	public void J40_AClosedBuilderGuiOpensAgain()
	{
		Click("ExitShipButton");
		ShipBuilderGui gui = new ShipBuilderGui(builder);
		gui.Controller = Controller;
		gui.Grid = builder.Grid;
		// Done twice, to show that a GUI that was destroyed can be created again.
		for (int i = 0; i < 2; i++)
		{
			gui.CreateGui(builder.shipBuilderSkin, Profiles.GetAvailableModules(), Camera.main);
			Engine.Step();
			Line("ExitShipButton");
			gui.DestroyGui();
		}
	}

	[Fact]
	public void J41_TheTrackerRefusesAShipWithMoreModulesThanTheProfileOwns()
	{
		ShipBlueprint ship = ShipBlueprint.LoadDefaultShip();
		ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleJ"), new Point(2, 0));
		ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleJ"), new Point(0, 2));
		// Two extra ModuleJ use the two the profile owns; a third is one too many.
		Assert.True(Profiles.ModuleTracker.CanAfford(ship));
		ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleJ"), new Point(-2, 0));

		Assert.False(Profiles.ModuleTracker.CanAfford(ship));
		Assert.Throws<ArgumentException>(() => Profiles.ModuleTracker.Reset(ship));
	}

	[Fact]
	public void J43_ACabinMakesOneGridModulePerPartWithThePartsSnapPoints()
	{
		GameObject cabin = new GameObject("Cabin");
		// Kept inactive while the parts and their snap directions are set up, so ShipCabin starts
		// only once they exist.
		cabin.SetActive(false);
		foreach (SnapDirection direction in new[] { SnapDirection.Left, SnapDirection.Right })
		{
			GameObject part = new GameObject("CabinPart");
			part.transform.parent = cabin.transform;
			part.AddComponent<ShipCabinPart>().SnapDirections = new[] { direction };
		}
		cabin.AddComponent<ShipCabin>();
		cabin.SetActive(true);

		ShipCabinPart[] parts = cabin.GetComponentsInChildren<ShipCabinPart>();
		// parts[1] is the second child, the one given Right.
		Assert.Equal(new[] { SnapDirection.Right }, parts[1].Module.SnapDirections);
		Assert.Same(cabin.GetComponent<ShipCabin>(), parts[0].Module.Cabin);
		Assert.Equal(2, cabin.GetComponentsInChildren<ShipModuleSB>().Length);
	}
}
