/*
 * Drives the menu scenes with simulated keys, clicks and frames, and checks what is drawn by
 * reading the text lines in Engine.Screen. Each test gets a fresh home directory from
 * ResetWithNewHome and the registered scenes. Dispose sets the static sound and music volumes back
 * to 1 and deletes the directory, since both outlive a single test. StartMenu, ToMain and
 * ToAdventure bring the menu to a known screen with a profile that already exists. LevelButton and
 * Locked find level buttons by their position among the screen lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.WholeText;

// Program start, the shared GUI and the main menu's screens (jobs J02-J21), from the host's scenes.
public class MenuJobTests : IDisposable
{
	/// <summary>
	/// The per-test directory returned by ResetWithNewHome; Dispose deletes it with everything
	/// written under it.
	/// </summary>
	readonly string home;

	public MenuJobTests()
	{
		home = ResetWithNewHome();
		Scenes.Register();
	}

	public void Dispose()
	{
		// The volumes are static, so a test that changed them would otherwise affect the tests
		// after it.
		Sound.SoundVolume = Sound.MusicVolume = 1f;
		Directory.Delete(home, true);
	}

	static NewMainMenu Menu
	{
		// The lookup runs on every read, so after a level load it returns the menu of the newly
		// loaded scene.
		get { return Find<NewMainMenu>(); }
	}

	// Scene 0 forwards to the menu; a profile made beforehand, with the progress the test gives it, is selected.
	static void StartMenu(Action progress = null)
	{
		// The profile exists and is selected before the loader scene runs. progress runs after
		// creation, so whatever it records goes into that profile.
		Profiles.Initialize();
		Profiles.CreateProfile("Ada", true);
		if (progress != null)
		{
			progress();
		}
		Application.LoadLevel(Scenes.MenuLoader);
		// Three frames let scene 0 forward to the menu scene.
		Engine.Step(3);
	}

	static void ToMain()
	{
		StartMenu();
		// With a saved profile, Return on the splash goes straight to the main screen.
		Key(KeyCode.Return);
	}

	[Fact]
	public void J02_OffTheWindowsPlayerTheLegacyFilesStayWhereTheyAre()
	{
		string old = Directory.GetCurrentDirectory();
		// The legacy-file component looks in the working directory, so the test works inside its
		// home. The finally block restores the directory before Dispose deletes home.
		Directory.SetCurrentDirectory(home);
		try
		{
			File.WriteAllText("DemoProfiles.data", "old");
			Directory.CreateDirectory("Ships");
			// The component is resolved by name from the Game assembly.
			new GameObject("Loader").AddComponent(Type.GetType("CleanUpLegacyFiles, Game"));
			Engine.Step();

			Assert.True(File.Exists("DemoProfiles.data"));
			Assert.True(Directory.Exists("Ships"));
			Assert.False(File.Exists(FilePath.ProfilePath + "DemoProfiles.data"));
		}
		finally
		{
			Directory.SetCurrentDirectory(old);
		}
	}

	[Fact]
	public void J03_TheSceneComponentDrawsItsWidgetsOnAVirtualScreenShapedLikeTheRealOne()
	{
		// This widget is added before the manager component exists, and the check below shows it
		// is not drawn once the component starts.
		GarlavexWidgetManager.AddWidget(new GarlavexBox { content = new GUIContent("FromLastScene") });
		new GameObject("GUI").AddComponent<GarlavexWidgetManagerComponent>();
		GarlavexWidgetManager.AddWidget(new GarlavexBox { content = new GUIContent("Panel"), position = new Rect(0, 0, 640, 360) });
		Engine.Step();

		Assert.False(OnScreen("FromLastScene"));
		Assert.EndsWith("[0,0,640,360]", Engine.Screen[Line("Panel")]);
		Assert.NotNull(GUIDialogs.ConfirmDialog);

		Screen.SetResolution(1280, 800, false);
		Engine.Step();
		Assert.Equal(new Vector2(1280, 800), new Vector2(GarlavexWidgetManager.Width, GarlavexWidgetManager.Height));
		Screen.SetResolution(1600, 1200, false);
		Engine.Step();
		// Past 1024x768 the virtual screen stays at 1024x768. The panel is drawn 1600/1024 =
		// 1.5625 times larger: 640 becomes 1000, and 360 becomes 562.5, shown as 563.
		Assert.Equal(new Vector2(1024, 768), new Vector2(GarlavexWidgetManager.Width, GarlavexWidgetManager.Height));
		Assert.EndsWith("[0,0,1000,563]", Engine.Screen[Line("Panel")]);
	}

	[Fact]
	public void J06_AMarkedTooltipAppearsAfterTheCursorRestsAndAMouseButtonHidesIt()
	{
		new GameObject("GUI").AddComponent<GarlavexWidgetManagerComponent>();
		new GameObject("Cursor").AddComponent<Cursor>().NormalCursor = new Texture2D(8, 8);
		GameObject tooltip = new GameObject("TimedTooltip");
		tooltip.AddComponent<TimedTooltip>().TooltipRenderer = tooltip.AddComponent<TimedTooltipRenderer>();
		GarlavexWidgetManager.AddWidget(new GarlavexButton { content = new GUIContent("Go", "#Starts the level"), position = new Rect(100, 100, 200, 50) });
		GarlavexWidgetManager.AddWidget(new GarlavexButton { content = new GUIContent("Quiet", TimedTooltip.TooltipSkip + "never"), position = new Rect(100, 300, 200, 50) });
		// Screen coordinates count y from the bottom, so Screen.height - 125 is 125 from the top.
		// That puts the cursor inside the button spanning 100 to 150.
		Engine.SetMouse(200, Screen.height - 125);
		Engine.Step(10);
		// Ten frames of rest are not enough for the tooltip; it is shown by thirty.
		Assert.False(OnScreen("Starts the level"));

		Engine.Step(20);
		// The text is shown without the # that marks it in the button's tooltip.
		Line("Starts the level");

		Engine.PressMouse(0);
		Engine.Step();
		// Pressing a mouse button hides the tooltip in the same frame.
		Assert.False(OnScreen("Starts the level"));
		Engine.ReleaseMouse(0);

		Engine.SetMouse(200, Screen.height - 325);
		Engine.Step(40);
		// A tooltip beginning with TooltipSkip is never shown, even after 40 frames of rest.
		Assert.DoesNotContain(Engine.Screen, l => l.Contains("never"));
	}

	[Fact]
	public void J07_TheConfirmDialogAnswersByKeyOrButtonAndTheMessageDialogByOK()
	{
		new GameObject("GUI").AddComponent<GarlavexWidgetManagerComponent>();
		Engine.Step();
		var answers = new List<ConfirmDialog.Result>();

		// answers.Add is the callback, so answers records each result in the order given.
		GUIDialogs.ConfirmDialog.Show(answers.Add, "Really?", "Yes", "No");
		Engine.Step();
		Line("Really?");
		// Return answers OK and Escape answers Cancel, the first two entries checked below.
		Key(KeyCode.Return);
		GUIDialogs.ConfirmDialog.Show(answers.Add, "Really?", "Yes", "No");
		Engine.Step();
		Key(KeyCode.Escape);
		Assert.False(OnScreen("Really?"));

		// Yes/No/Cancel: Return does not answer, the buttons do.
		GUIDialogs.ConfirmDialog.Show(answers.Add, "Save first?", "Yes", "No", "Cancel");
		Engine.Step();
		// With three buttons Return is ignored, so only the click on No adds the third answer.
		Key(KeyCode.Return);
		Click("ButtonNo");
		Assert.Equal(new[] { ConfirmDialog.Result.OK, ConfirmDialog.Result.Cancel, ConfirmDialog.Result.No }, answers);

		// An answer may ask the next question on the same dialog, which then takes its own answer.
		GUIDialogs.ConfirmDialog.Show(answer => GUIDialogs.ConfirmDialog.Show(answers.Add, "Sure?", "Yes", "No"), "Really?", "Yes", "No");
		Engine.Step();
		Key(KeyCode.Return);
		Line("Sure?");
		Key(KeyCode.Escape);
		Assert.Equal(ConfirmDialog.Result.Cancel, answers.Last());
		Assert.False(OnScreen("Sure?"));

		// So may an OK bring up the next message.
		bool read = false;
		GUIDialogs.MessageDialog.Show(() => GUIDialogs.MessageDialog.Show(() => read = true, "Saved.", "OK"), "Saving done.", "OK");
		Engine.Step();
		Click("ButtonOK");
		Line("Saved.");
		// Return does not close the message dialog; only the OK click runs its callback.
		Key(KeyCode.Return);
		Assert.False(read);
		Click("ButtonOK");
		Assert.True(read);
		Assert.False(OnScreen("Saved."));
	}

	[Fact]
	public void J08_WithASavedProfileReturnOnTheSplashGoesStraightToMainAndEscapeToQuit()
	{
		StartMenu();
		Assert.Equal(NewMainMenu.MenuState.Splash, Menu.CurrentState);

		Key(KeyCode.Return);
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		Assert.False(OnScreen("Create profile"));
		Line("SettingsButton");

		// Loading the menu scene directly opens on the main screen, where Escape goes to the quit
		// screen.
		Application.LoadLevel(Scenes.MainMenu);
		Engine.Step(2);
		Key(KeyCode.Escape);
		Assert.Equal(NewMainMenu.MenuState.Quit, Menu.CurrentState);
		Line("OKButton");
	}

	[Fact]
	public void J09_ButtonsAndEscapeMoveBetweenScreensWhileTheCameraGlidesToEachLocator()
	{
		ToMain();
		Vector3 settingsSpot = new Vector3(30, 5, -10);
		GameObject.Find("LocatorSettings").transform.position = settingsSpot;

		// The scene's glide time: one second, 50 frames.
		Click("SettingsButton");
		Assert.Equal(NewMainMenu.MenuState.Settings, Menu.CurrentState);
		// After ten frames the camera is partway to the locator; after 55 it has arrived.
		Engine.Step(10);
		Assert.InRange(Camera.main.transform.position.x, 1f, 29f);
		Engine.Step(45);
		Assert.Equal(settingsSpot, Camera.main.transform.position);
		Line("SaveButton");
		// The menu's widgets are drawn untinted.
		Assert.Equal(new Vector3(1, 1, 1), new Vector3(GUI.color.r, GUI.color.g, GUI.color.b));

		// The frame count lets the camera glide back to the main locator before it is checked.
		Key(KeyCode.Escape, 55);
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		Assert.Equal(GameObject.Find("LocatorMain").transform.position, Camera.main.transform.position);
		Assert.False(OnScreen("SaveButton"));

		// From each of these screens Escape returns to the main screen.
		foreach (NewMainMenu.MenuState state in new[] { NewMainMenu.MenuState.Credits, NewMainMenu.MenuState.Leaderboard, NewMainMenu.MenuState.ShipBuilder, NewMainMenu.MenuState.Adventure })
		{
			Menu.SetState(state);
			Engine.Step(2);
			Key(KeyCode.Escape);
			Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		}
	}

	static void ToAdventure(Action progress = null)
	{
		StartMenu(progress);
		Key(KeyCode.Return);
		// Return twice: the splash to the main screen, then the main screen to the adventure
		// screen.
		Key(KeyCode.Return);
		Assert.Equal(NewMainMenu.MenuState.Adventure, Menu.CurrentState);
		// Past the first 0.3 s, so a single click is not taken for a double click.
		Engine.Step(20);
	}

	// The screen line of the level list's button i (level id i + 2 of the full game).
	static int LevelButton(int i)
	{
		// Each screen line holding a level button gives its index, and the i-th such index is
		// returned.
		return Engine.Screen.Select((l, n) => l.Contains(": Button \"Chapter X\"") ? n : -1).Where(n => n >= 0).ElementAt(i);
	}

	static bool Locked(int i)
	{
		// A locked level's button is followed by a label line, which Locked checks for.
		return Engine.Screen[LevelButton(i) + 1].Contains("Label \"button\"");
	}

	[Fact]
	public void J10_ALevelsButtonShowsItsBestTimeMedalAndPartsAndOnlyTheDemosLevelsOpen()
	{
		ToAdventure(() =>
		{
			Profiles.CompletedLevel(2, TimeSpan.FromSeconds(70.5));
			Profiles.PartsCollectedOnLevel(2, 3);
			Profiles.UnlockLevel(Demo.ConvertFromLevelID(4));
		});
		// The time table and pickup count are set after the menu is open; the panel reads them
		// when a level button is clicked.
		SteamService.timeTable.Gold[0] = new TimeEntry { Minutes = 1, Seconds = 15, Hundreths = 0 };
		SteamService.timeTable.Silver[0] = new TimeEntry { Minutes = 2, Seconds = 0, Hundreths = 0 };
		Menu.PickupCount[0] = 5;

		// The panel opens on the furthest unlocked level, the demo's second (full game's third).
		Line("Not yet completed!");
		Line("No parts on level");
		// Only the first and third buttons are open: the first level and the one unlocked in
		// progress.
		Assert.Equal(new[] { false, true, false, true, true, true, true, true }, Enumerable.Range(0, 8).Select(Locked));

		Engine.Click(LevelButton(0));
		Engine.Step(2);
		Line("Your best:");
		// The best time of 70.5 s is shown with the gold (1:15) and silver (2:00) limits, and it
		// beats the gold time.
		Line("01:10.50\n01:15.00\n02:00.00");
		Line("Parts: 3/5");
		Assert.Equal(2, Engine.Screen.Count(l => l.Contains("\"GoldMedal\"")));

		// A locked level's button changes nothing.
		Engine.Click(LevelButton(1));
		Engine.Step(2);
		Line("Your best:");
	}

	[Fact]
	public void J11_PlayFadesTheMusicThenTheFirstLevelStartsThroughItsMovie()
	{
		ToAdventure();
		Assert.True(Menu.Music.AudioSource.isPlaying);

		Click("PlayButton");
		Assert.NotEqual("Level1Movie", Application.loadedLevelName);
		// During the fade MaxVolume lies strictly between silent and full, and the level has not
		// loaded yet.
		Assert.InRange(Menu.Music.MaxVolume, 0.01f, 0.99f);
		Engine.Step(50);
		Assert.Equal("Level1Movie", Application.loadedLevelName);

		// Back in the menu its music plays again, at full volume.
		Application.LoadLevel(Scenes.MainMenu);
		Engine.Step(2);
		Assert.True(Menu.Music.AudioSource.isPlaying);
		Assert.Equal(1f, Menu.Music.MaxVolume);
	}

	[Fact]
	public void J11_ReturnOrADoubleClickStartsTheChosenLevelUnderItsDemoId()
	{
		// The music fades for a second (50 frames) before the level loads.
		ToAdventure(() => Profiles.UnlockLevel(Demo.ConvertFromLevelID(4)));
		// Return starts the level the panel opened on, and 52 frames cover the one-second music
		// fade.
		Key(KeyCode.Return, 52);
		Assert.Equal(Demo.ConvertFromLevelID(4), Application.loadedLevel);

		Application.LoadLevel(Scenes.MainMenu);
		Engine.Step(2);
		Key(KeyCode.Return);
		// The 20 frames put the double-click window behind, so the two clicks below are the only
		// ones that count.
		Key(KeyCode.Return, 20);
		// Two clicks one frame apart form a double click on the first level, which loads after the
		// fade.
		Engine.Click(LevelButton(0));
		Engine.Step();
		Engine.Click(LevelButton(0));
		Engine.Step(52);
		Assert.Equal("Level1Movie", Application.loadedLevelName);
	}

	[Fact]
	public void J11_PlayStartsTheLatestLevelOfAProfileCreatedOrLoadedInThisRun()
	{
		Application.LoadLevel(Scenes.MenuLoader);
		Engine.Step(3);
		// This profile is made through the host's dialog rather than the Profiles API.
		HostTests.CreateProfile("Ada");
		Key(KeyCode.Return, 20);
		Click("PlayButton");
		Engine.Step(50);
		Assert.Equal("Level1Movie", Application.loadedLevelName);

		// Bob, made meanwhile, has the demo's second level open; Ada is selected again.
		Profiles.CreateProfile("Bob", true);
		Profiles.UnlockLevel(Demo.ConvertFromLevelID(4));
		Profiles.SelectProfile("Ada");
		Application.LoadLevel(Scenes.MainMenu);
		Engine.Step(2);
		Key(KeyCode.Return);
		Click("SettingsButton");
		Click("ProfileButton");
		Click("Bob");
		// Loading the second profile in the manager makes it the one Play starts from, so its
		// unlocked level loads.
		Click("ButtonLoad");
		Key(KeyCode.Escape);
		Key(KeyCode.Escape);
		Key(KeyCode.Return, 20);
		Click("PlayButton");
		Engine.Step(50);
		Assert.Equal(Demo.ConvertFromLevelID(4), Application.loadedLevel);
	}

	[Fact]
	public void J13_TheTimerToggleIsKeptInTheProfileAndShowsTheTimerInTheLevel()
	{
		ToAdventure();
		Assert.Contains("False", Engine.Screen[Line("TimerCheckbox")]);
		// Cleared by hand, so the true value checked later can only come from the profile's
		// setting.
		GameTimer.Visible = false;

		Click("TimerCheckbox");
		// Leaving the adventure screen and coming back shows the checkbox kept its new state.
		Key(KeyCode.Escape);
		Key(KeyCode.Return);
		Assert.Contains("True", Engine.Screen[Line("TimerCheckbox")]);
		Key(KeyCode.Return, 55);
		Assert.Equal("Level1Movie", Application.loadedLevelName);
		Assert.True(GameTimer.Visible);

		// Read back from the profile file.
		Engine.Reset();
		Profiles.EditorCleanup();
		Profiles.Initialize();
		Assert.True(Profiles.UseTimer());
	}

	[Fact]
	public void J16_CancelOrEscapeDropsUnsavedSettings()
	{
		ToMain();
		Click("SettingsButton");
		Engine.Slide(Line("SoundLabel") + 1, 0.3f);
		// The second line after the screen label is the resolution slider; moving it shows the new
		// resolution text.
		Engine.Slide(Line("ScreenLabel") + 2, 4f);
		Engine.Step(2);
		Line("1920x1080 @ 60Hz");

		Click("CancelButton");
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		// Cancel leaves the stored sound level and the live volume at 1.
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundLevel"));
		Assert.Equal(1f, Sound.SoundVolume);

		Click("SettingsButton");
		// The sound slider shows 1 again on return, so the earlier unsaved change was dropped.
		Assert.Contains(" 1 [", Engine.Screen[Line("SoundLabel") + 1]);
		Engine.Slide(Line("SoundLabel") + 1, 0.3f);
		Engine.Step();
		Key(KeyCode.Escape);
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundLevel"));
	}

	[Fact]
	public void J17_ExitAsksFirstThenOKQuitsTheGame()
	{
		ToMain();
		Click("ExitButton");
		Assert.Equal(NewMainMenu.MenuState.Quit, Menu.CurrentState);
		Click("CancelButton");
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		Assert.False(Engine.QuitRequested);

		Click("ExitButton");
		Click("OKButton");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void J17_ReturnOnTheQuitScreenQuits()
	{
		ToMain();
		// Escape on the main screen opens the quit screen, where Return confirms.
		Key(KeyCode.Escape);
		Key(KeyCode.Return);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void J18_TheDemosBuyButtonOpensTheGamesWebPage()
	{
		ToMain();
		Click("BuyButton");
		Assert.Equal(NewMainMenu.MenuState.Buy, Menu.CurrentState);
		Click("OKButton");

		// Exactly one page is opened, and the menu returns to the main screen.
		Assert.Equal(new[] { "http://solvonor.com/games/bob" }, Engine.OpenedUrls);
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
	}

	[Fact]
	public void J19_TheDemosLeaderboardButtonsOnlyShowTheLockedMessage()
	{
		ToMain();
		Menu.SetState(NewMainMenu.MenuState.Leaderboard);
		Engine.Step(2);

		// In the demo, the Build button shows only the locked message; its Back button leaves the
		// menu on the leaderboard screen.
		Click("BuildButton");
		Line("LeaderboardLockedText");
		Click("BackButton");
		Assert.Equal(NewMainMenu.MenuState.Leaderboard, Menu.CurrentState);

		Click("ButtonOK");
		Assert.False(OnScreen("LeaderboardLockedText"));
		Click("BrowseButton");
		Line("LeaderboardLockedText");
		// The locked message opens no page.
		Assert.Empty(Engine.OpenedUrls);
	}

	[Fact]
	public void J20_CreditsBackReturnsToMain()
	{
		ToMain();
		Menu.SetState(NewMainMenu.MenuState.Credits);
		Engine.Step(2);
		Click("BackButton");
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
	}

	[Fact]
	public void J21_TheVRScreenShowsItsWindowUntilEscape()
	{
		ToMain();
		Menu.SetState(NewMainMenu.MenuState.VR);
		Engine.Step(2);
		Assert.True(Menu.VRScreen.IsActive);
		Line("BackButton");

		Key(KeyCode.Escape);
		Assert.False(Menu.VRScreen.IsActive);
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
		Assert.False(OnScreen("BackButton"));
	}

	[Fact]
	public void J12_SelectShipMakesTheChosenShipTheNextLevelsShipAndExitKeepsTheChoice()
	{
		ShipBlueprint lander = Lander();
		ShipBlueprint.SaveShip(lander);
		ToAdventure(() => Profiles.UnlockLevel(Demo.ConvertFromLevelID(4)));

		Click("SelectShipButton");
		Line("Select Ship");
		Assert.False(OnScreen("PlayButton"));
		Click("Lander");
		Click("ButtonOK");
		Assert.Equal(NewMainMenu.MenuState.Adventure, Menu.CurrentState);
		Line("PlayButton");

		Click("SelectShipButton");
		Click("DefaultShip");
		Click("ButtonExit");
		Line("PlayButton");

		// The level loads after the frames, and its ship matches the lander. The later pick of the
		// default ship was dropped by Exit.
		Key(KeyCode.Return, 54);
		ShipIdentifier ship = Find<ShipIdentifier>();
		Assert.True(ShipBlueprint.IsSameShip(lander, ship.Blueprint));
	}

	[Fact]
	public void J14_BuildOpensTheBuilderWithEveryModuleAndLeavingItComesBackToShipOMatic()
	{
		ToMain();
		Menu.SetState(NewMainMenu.MenuState.ShipBuilder);
		Engine.Step(2);

		Click("BuildButton");
		Assert.True(Menu.ShipBuilder.InBuildMode);
		Assert.True(Profiles.ModuleTracker.UnlimitedModules);
		// The builder opens on the default ship, and modules are unlimited only while it is in
		// build mode.
		Assert.True(ShipBlueprint.IsSameShip(ShipBlueprint.LoadDefaultShip(), Menu.ShipBuilder.Controller.GetCurrentBlueprint()));

		// Escape leaves the builder only; the next one goes back to the main screen.
		Key(KeyCode.Escape);
		Assert.False(Menu.ShipBuilder.InBuildMode);
		Assert.False(Profiles.ModuleTracker.UnlimitedModules);
		Assert.Equal(NewMainMenu.MenuState.ShipBuilder, Menu.CurrentState);
		Line("BuildButton");
		Key(KeyCode.Escape);
		Assert.Equal(NewMainMenu.MenuState.Main, Menu.CurrentState);
	}

	[Fact]
	public void J15_BrowseOpensTheLoadedShipInTheBuilderAndExitGoesBack()
	{
		ShipBlueprint lander = Lander();
		ShipBlueprint.SaveShip(lander);
		ToMain();
		Menu.SetState(NewMainMenu.MenuState.ShipBuilder);
		Engine.Step(2);

		Click("BrowseButton");
		Assert.Equal(NewMainMenu.MenuState.ShipBrowser, Menu.CurrentState);
		// Exit from the browser returns to the builder screen without entering build mode.
		Click("ButtonExit");
		Assert.Equal(NewMainMenu.MenuState.ShipBuilder, Menu.CurrentState);
		Assert.False(Profiles.ModuleTracker.UnlimitedModules);

		Click("BrowseButton");
		Click("Lander");
		// Loading a ship opens it in the builder with unlimited modules.
		Click("ButtonLoad");
		Assert.True(Menu.ShipBuilder.InBuildMode);
		Assert.True(Profiles.ModuleTracker.UnlimitedModules);
		Assert.True(ShipBlueprint.IsSameShip(lander, Menu.ShipBuilder.Controller.GetCurrentBlueprint()));
	}
}
