/*
 * Runs the real game from scene 0 through the menus and levels, as a player would, and checks
 * scene, menu state, saved preferences and console output. The constructor registers the scenes,
 * loads the menu loader and steps three frames, so each test starts on the splash screen with a
 * new home directory. Click, Key, Line and Find come from TestSupport. CreateProfile is the shared
 * path from the splash to a selected profile on the main menu.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.WholeText;

// The host's scenes from scene 0, as a player goes through them.
public class HostTests : IDisposable
{
	readonly string home;

	public HostTests()
	{
		home = ResetWithNewHome();
		Scenes.Register();
		Application.LoadLevel(Scenes.MenuLoader);
		// Three frames are enough for the loader to reach the main menu's splash state, which
		// SceneZeroReachesTheSplashScreen checks.
		Engine.Step(3);
	}

	public void Dispose()
	{
		// The engine is reset before the home is deleted, so no running scene still works in that
		// directory when it goes.
		Engine.Reset();
		Directory.Delete(home, true);
	}

	// On the splash screen without a profile: the welcome button, then the create dialog.
	internal static void CreateProfile(string name)
	{
		Click("Button");
		// The create dialog's field is found by its lower-case kind name, and the name is typed
		// there.
		Engine.Type(Line("textfield"), name);
		Engine.Step();
		Click("ButtonOK");
	}

	[Fact]
	public void SceneZeroReachesTheSplashScreen()
	{
		Assert.Equal(Scenes.MainMenu, Application.loadedLevel);
		Assert.Equal(NewMainMenu.MenuState.Splash, Find<NewMainMenu>().CurrentState);
		Line("Logo");
		Line("Button");
	}

	[Fact]
	public void WithoutAProfileTheQuitScreensWayBackAsksForOne()
	{
		Key(KeyCode.Escape);
		Assert.Equal(NewMainMenu.MenuState.Quit, Find<NewMainMenu>().CurrentState);
		// With no profile, leaving the quit screen leads to profile creation rather than back to
		// the main menu.
		Key(KeyCode.Escape);

		Assert.Equal(NewMainMenu.MenuState.CreateProfile, Find<NewMainMenu>().CurrentState);
		Line("Create profile");
	}

	[Fact]
	public void WelcomeWithoutProfileCreatesAndSelectsTheTypedProfile()
	{
		Click("Button");
		Line("Create profile");

		Engine.Type(Line("textfield"), "Ada");
		Engine.Step();
		Click("ButtonOK");

		Assert.Equal("Ada", Profiles.SelectedProfile.Name);
		Assert.Equal(NewMainMenu.MenuState.Main, Find<NewMainMenu>().CurrentState);
		Line("SettingsButton");
	}

	[Fact]
	public void SettingsSaveWritesVolumesAndQualityToPlayerPrefs()
	{
		CreateProfile("Ada");
		Click("SettingsButton");

		Engine.Slide(Line("SoundLabel") + 1, 0.25f);
		Engine.Slide(Line("MusicLabel") + 1, 0.5f);
		// The graphics slider sits two screen lines below its label, while the sound and music
		// sliders sit one line below theirs.
		Engine.Slide(Line("GraphicsLabel") + 2, (float)QualityLevel.Fast);
		Engine.Step();
		Click("SaveButton");

		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundLevel"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicLevel"));
		// Quality is stored under its enum name, not its number.
		Assert.Equal("Fast", PlayerPrefs.GetString("Quality"));
		Assert.Equal(0.25f, Sound.SoundVolume);
	}

	[Fact]
	public void TypedCommandsReachTheCreditsByMenuStateAndPrintTheOpenedBuyPage()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Program.Main reads these commands line by line from Console.In. The "screen" command
		// prints the screen lines that the first assertion looks for.
		Console.SetIn(new StringReader(string.Join("\n", "click Button", "frames 2", "type 2 Ada", "frames", "click ButtonOK", "frames 2",
			"menu Credits", "frames 2", "screen", "key Escape", "frames 2", "click BuyButton", "frames 2", "click OKButton", "frames 2")));
		Console.SetOut(output);
		try
		{
			Program.Main();
		}
		finally
		{
			// Restored in finally, so a failure inside Main does not leave later tests writing
			// into this buffer.
			Console.SetOut(console);
		}

		string[] lines = output.ToString().Split('\n');
		Assert.Contains("0: Button \"BackButton\"  [0,0,0,0]", lines);
		Assert.Contains("Application.OpenURL " + Engine.OpenedUrls[0], lines);
	}

	[Fact]
	public void LevelStartSpawnsTheShipAndEscapePauses()
	{
		Application.LoadLevel(Scenes.Levels[0]);
		Engine.Step(2);

		ShipIdentifier ship = Find<ShipIdentifier>();
		Transform spawn = Find<AutomaticShipLoader>().transform;
		Assert.Equal(spawn.position.x, ship.transform.position.x, 3);
		// The ship is placed OffsetY above the spawn point. y is checked only to one decimal, x to
		// three.
		Assert.Equal(spawn.position.y + ship.OffsetY, ship.transform.position.y, 1);
		Assert.Same(ship.transform, Find<SmoothCameraFollow>().target);

		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		// The failure message carries the input, pause and time-scale state needed to see why no
		// pause happened.
		Assert.True(Find<PauseMenu>().Paused, "consumed " + RepairPod.ConsumedInput + " allow " + PauseMenu.AllowPause + " ts " + Time.timeScale);
		Assert.Equal(0f, Time.timeScale);
		Line("ButtonResume");
	}

	[Fact]
	public void ShowResultsLoadsTheResultsSceneWithTimeAndPickups()
	{
		CreateProfile("Ada");
		ResultsScreen.ShowResults(ShipBlueprint.LoadDefaultShip(), 2, 3, 1, 4, TimeSpan.FromSeconds(83.45), true);
		Engine.Step(2);

		Assert.Equal("ResultsScreen", Application.loadedLevelName);
		Line("Chapter Finished!");
		// 83.45 s is shown as "01:23.45", under "1/4" built from the 1 and 4 arguments.
		Line("1/4\n01:23.45");
	}
}
