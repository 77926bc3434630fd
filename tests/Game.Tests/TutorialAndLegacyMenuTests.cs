using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.StartOfText;

public class TutorialAndLegacyMenuTests
{
	public TutorialAndLegacyMenuTests()
	{
		// This runs before every test, so profiles and engine state never carry over from one test
		// to the next.
		ResetWithNewHome();
	}

	static void DropOnTarget(ShipBuilder builder, int toolItem)
	{
		// The press lands on the tool item's screen line, the cursor then moves to grid cell (10,
		// 8), and the release there is the drop. The frame stepped between press and release lets
		// the grab start first.
		Engine.PressMouse(0);
		Engine.Click(toolItem);
		Engine.Step();
		Cursor.Position = new Point(builder.Grid.GetScreenFromGrid(new Point(10, 8)));
		Engine.ReleaseMouse(0);
		Engine.Step(2);
	}

	[Fact]
	public void J66_Tutorial3StepsThroughPlacingAndBindingTheRocketThenGivesBackTheExitKey()
	{
		ShipBuilder builder = null;
		var tutorial = ScriptableObject.CreateInstance<Tutorial3>();
		tutorial.Step1Message = "Welcome";
		tutorial.Step2Message = "Place the rocket";
		tutorial.Step3Message = "Bind a key";
		tutorial.Step4Message = "Well done";
		tutorial.Step5Message = "Have fun";
		Engine.AddScene(0, "Level", () => builder = ShipBuilderScene());
		Application.LoadLevel(0);
		Profiles.Initialize();
		Profiles.CreateProfile("Pilot", true);
		// The profile gets a RocketMedium, so the builder has one to offer.
		Profiles.ModulePickedUp("Standard:RocketMedium", System.Guid.NewGuid());
		builder.EnterBuilderMode(bp => { }, null, tutorial, false, new Texture2D(4, 4));
		Engine.Step(2);
		// Line fails the test when no control starts with the text, so each bare Line call checks
		// which tutorial step is showing.
		Line("Welcome");
		Click("TutorialNextButton");
		Line("Place the rocket");
		// While the tutorial is running, the exit button does not leave build mode.
		Engine.PressButton("ExitShipBuilder");
		Engine.Step(2);
		Assert.True(builder.InBuildMode);
		// A RocketSmall (the second tool item, after the first one's count) on the target cell is
		// taken back the next frame, and the key prompt it opened goes with it.
		DropOnTarget(builder, Line("Tools") + 3);
		Engine.Step();
		Assert.False(OnScreen("Press the key"));
		Line("Place the rocket");
		// The highlighted first tool item is the RocketMedium, dropped on the target cell below the cabin.
		DropOnTarget(builder, Line("Tools") + 1);
		Line("Bind a key");
		// Binding W to the placed rocket moves the tutorial on to its fourth step.
		Engine.PressKey(KeyCode.W);
		Engine.Step(2);
		Line("Well done");
		// One Return moves one step only.
		Engine.PressKey(KeyCode.Return);
		Engine.Step(2);
		Line("Have fun");
		Click("TutorialNextButton");
		Assert.False(OnScreen("Have fun"));
		// With the tutorial finished, the same button now leaves build mode.
		Engine.PressButton("ExitShipBuilder");
		Engine.Step(2);
		Assert.False(builder.InBuildMode);
	}

	// Draws a drop-down list at (10, 10), as a settings screen would.
	class DropDownHost : MonoBehaviour
	{
		public DropDownList List;
		public int Selection;
		void OnGUI() { Selection = List.DoGUI(new Rect(10, 10, 100, 20)); }
	}

	[Fact]
	public void J89_TheOpenDropDownListHasOneClickableRowPerItemBelowItsHeaderInsideItsWindow()
	{
		var host = new GameObject("Settings").AddComponent<DropDownHost>();
		host.List = host.gameObject.AddComponent<DropDownList>();
		host.List.SetSkin(ScriptableObject.CreateInstance<GUISkin>());
		host.List.AddItem("Fast");
		host.List.AddItem("Good");
		// One frame is stepped first so that the list's button is on the screen before it is
		// clicked.
		Engine.Step();
		Click("Fast");

		// The stand-in's styles measure 8 pixels a letter and 20 a line.
		Assert.EndsWith("[10,10,32,60]", Engine.Screen.First(l => l.Contains(": Window ")));
		// The window is three rows of 20: the header, Fast and Good. Good's row therefore starts
		// at 10 + 20 + 20 = 50.
		Assert.EndsWith("[10,50,32,20]", Engine.Screen[Line("Good")]);
		Click("Good");
		// Good is item 1 in order of adding, and choosing it closes the list.
		Assert.Equal(1, host.Selection);
		Assert.False(OnScreen("Fast"));
	}

	[Fact]
	public void J89_LegacyMainMenuQuitsOnReallyQuitAndAnOpenLevelButtonLoadsItsScene()
	{
		MainMenu menu = null;
		Engine.AddScene(1, "MainMenu", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			new GameObject("LocatorMain").transform.position = new Vector3(0, 0, 10);
			GameObject menuObject = new GameObject("Menu");
			// The object is kept inactive while the skins and texture are set, so the menu's
			// start-up code finds them in place.
			menuObject.active = false;
			menu = menuObject.AddComponent<MainMenu>();
			menu.mMenuSkin = menu.mDropDownSkin = menu.mShipBuilderSkin = ScriptableObject.CreateInstance<GUISkin>();
			menu.mLockedLevel = new Texture2D(16, 16);
			menuObject.active = true;
		});
		Engine.AddScene(2, "Level1", () => { });
		Profiles.Initialize();
		Profiles.CreateProfile("Pilot", true);
		Application.LoadLevel(1);
		Engine.Step(2);

		Click("Start Game");
		Assert.Equal(MainMenu.MenuState.Main, menu.CurrentState);
		Click("Quit Game");
		Click("Really Quit");
		Assert.True(Engine.QuitRequested);

		// This jumps straight to the adventure screen, where the level buttons are drawn.
		menu.InitializeAdventure();
		menu.SetState(MainMenu.MenuState.Adventure);
		Engine.Step(2);
		Click("Level 2");
		Engine.Step(60);
		// After sixty frames the MainMenu scene (index 1) is still the loaded one, whereas Level 1
		// below loads scene 2.
		Assert.Equal(1, Application.loadedLevel);
		// The menu is drawn untinted once faded in.
		Assert.Equal(new Vector3(1, 1, 1), new Vector3(GUI.color.r, GUI.color.g, GUI.color.b));
		Click("Level 1");
		Engine.Step(60);
		Assert.Equal(2, Application.loadedLevel);
	}
}
