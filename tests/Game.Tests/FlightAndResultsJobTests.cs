/*
 * Each test starts from a new profile with the host's scenes registered, and reaches a level or
 * the results screen by way of the menu loader. Ships come from the level or from blueprints put
 * together with ShipAssembler. Tests drive them with held keys over a set number of steps, then
 * check velocities, components found in the scene and the lines of Engine.Screen. A destroyed ship
 * or coin is checked with Assert.False, since a destroyed object tests false.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.StartOfText;

// A level and the results screen as the host builds them (Scenes), played with keys and clicks.
public class FlightAndResultsJobTests
{
	public FlightAndResultsJobTests()
	{
		ResetWithNewHome();
		Profiles.Initialize();
		Profiles.CreateProfile("Pilot", true);
		Scenes.Register();
	}

	// Through the menu first, as the game starts: it writes the default settings the pause menu reads.
	static ShipIdentifier StartLevel()
	{
		Application.LoadLevel(Scenes.MenuLoader);
		// Three steps give the menu time to run before the level is loaded.
		Engine.Step(3);
		Application.LoadLevel(Scenes.Levels[0]);
		Engine.Step(2);
		return Find<ShipIdentifier>();
	}

	[Fact]
	public void J31_FlyingIntoARepairPodOpensTheBuilderAndLeavingBuildsTheShipAtThePod()
	{
		ShipIdentifier ship = StartLevel();
		ShipBuilder builder = Find<ShipBuilder>();
		GameObject podObject = new GameObject("RepairPod");
		podObject.transform.position = new Vector3(10, 30, 0);
		BoxCollider zone = podObject.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(8, 8, 8);
		podObject.AddComponent<RepairPod>().ShipBuilder = builder;
		Light unlit = new GameObject("Unlit").AddComponent<Light>();
		// Disabled here so the test can check that rebuilding the ship does not switch it on.
		unlit.enabled = false;
		Engine.Step();

		// Placing the ship at the pod's centre puts it inside the 8-unit trigger box.
		ship.transform.position = podObject.transform.position;
		Engine.Step(2);
		Assert.True(builder.InBuildMode);
		// The flown ship is destroyed when the builder opens.
		Assert.False(ship);
		Line("ExitShipButton");

		// Escape leaves the builder; three steps let the new ship be built at the pod.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(3);

		ShipIdentifier rebuilt = Find<ShipIdentifier>();
		Assert.False(builder.InBuildMode);
		Assert.False(Find<PauseMenu>().Paused);
		// The ship is built at the pod, so x is the pod's 10.
		Assert.Equal(10f, rebuilt.transform.position.x, 3);
		Assert.Same(rebuilt.transform, Find<SmoothCameraFollow>().target);
		Assert.Equal(3, ModuleCount(rebuilt.Blueprint));
		Assert.False(unlit.enabled);
	}

	// A ship with one beam below its cabin, held still above a crate that the beam can take.
	static GameObject BeamShipOverCrate(string beam, string key, float x)
	{
		ShipBlueprint blueprint = ShipBlueprint.LoadDefaultShip();
		blueprint.AddModule(new ShipModuleBlueprint("Standard", beam, key, Rotation45._0), new Point(0, -2));
		ShipIdentifier ship = ShipAssembler.CreateShip(blueprint, new Vector3(x, 20));
		// Kinematic, so the ship hangs at y 20 while the beam acts, 12 units above the crate at y
		// 8.
		ship.rigidbody.isKinematic = true;
		GameObject crate = TriggerTests.Body("Crate", new Vector3(x, 8));
		crate.AddComponent<TractorBeamAffected>();
		return crate;
	}

	[Fact]
	public void J46_ThePullBeamDrawsACrateBelowTheShipUpAndThePushBeamDrivesItDown()
	{
		StartLevel();
		GameObject pulled = BeamShipOverCrate("ToolTractorBeamPull", "space", 100);
		// Separate keys and x positions keep the two ships and crates apart.
		GameObject pushed = BeamShipOverCrate("ToolTractorBeamPush", "p", 200);
		Engine.Step();

		Engine.HoldKey(KeyCode.Space);
		Engine.HoldKey(KeyCode.P);
		Engine.Step(3);
		Assert.True(pulled.rigidbody.velocity.y > 0);
		Assert.True(pushed.rigidbody.velocity.y < 0);
	}

	[Fact]
	public void J46_ADiagonalBeamReachesPastAModuleBesideIt()
	{
		StartLevel();
		ShipBlueprint blueprint = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint("Standard", "Cabin3x3"));
		// The beam, turned 45 degrees, sits below the cabin with a ModuleI in the next cell, and
		// the crate is put 6 across and 6 down from it, on the diagonal.
		blueprint.AddModule(new ShipModuleBlueprint("Standard", "ToolTractorBeamPull", "space", Rotation45._45), new Point(0, -2));
		blueprint.AddModule(new ShipModuleBlueprint("Standard", "ModuleI"), new Point(2, -2));
		ShipIdentifier ship = ShipAssembler.CreateShip(blueprint, new Vector3(100, 20));
		ship.rigidbody.isKinematic = true;
		Vector3 beam = ship.GetComponentsInChildren<TractorBeam>()[0].transform.position;
		GameObject crate = TriggerTests.Body("Crate", beam + new Vector3(6, -6));
		crate.AddComponent<TractorBeamAffected>();
		Engine.Step();

		Engine.HoldKey(KeyCode.Space);
		Engine.Step(3);
		Assert.True(crate.rigidbody.velocity.y > 0);
	}

	[Fact]
	public void J45_HoldingARocketsKeyPushesTheShipAndLightsTheJet()
	{
		ShipIdentifier ship = StartLevel();
		// No gravity and no starting speed, so any upward speed comes from the rocket.
		ship.rigidbody.useGravity = false;
		ship.rigidbody.velocity = Vector3.zero;

		Engine.HoldKey(KeyCode.LeftArrow);
		Engine.Step(10);

		Assert.True(ship.rigidbody.velocity.y > 0.5f);
		Assert.True(Find<ShipLight>().light.enabled);
		Engine.ReleaseKey(KeyCode.LeftArrow);
		Engine.Step();
		Vector3 before = ship.rigidbody.velocity;
		Engine.Step(10);
		// After the key is let go and one step passes, the speed stays the same, so no thrust is
		// left.
		Assert.Equal(before.y, ship.rigidbody.velocity.y, 3);
	}

	[Fact]
	public void J45_ARocketWithNoJetStartsCleanlyAndPushes()
	{
		GameObject ship = new GameObject("Ship");
		ship.AddComponent<Rigidbody>().useGravity = false;
		GameObject rocket = new GameObject("Rocket");
		rocket.transform.parent = ship.transform;
		rocket.AddComponent<AudioSource>();
		ShipModule module = rocket.AddComponent<ShipModule>();
		module.SetKeyBinding("space");
		module.OffsetRotation = Quaternion.identity;
		rocket.AddComponent<Thruster>();
		// Console output is caught and checked, so an exception that is only written out and not
		// thrown still fails the test.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Engine.HoldKey(KeyCode.Space);
			Engine.Step(3);
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.DoesNotContain("Exception", log.ToString());
		Assert.True(ship.rigidbody.velocity.y > 0);
	}

	[Fact]
	public void J47_TheHudShowsTheLevelClockAsMinutesAndSecondsWhileTheTimerIsOn()
	{
		GameTimer.Visible = true;
		StartLevel();
		Engine.Step(100);

		string[] digits = Engine.Screen.Skip(Line("Timer") + 1).Take(5).Select(l => l.Split('"')[1]).ToArray();
		Assert.Equal(new[] { "0", "0", ":", "0", "2" }, digits);

		GameTimer.Visible = false;
		Engine.Step();
		GameTimer.Visible = true;
		// Visible is set back without a step, so the screen still shows the frame drawn while it
		// was off.
		Assert.False(OnScreen("Timer"));
	}

	[Fact]
	public void J48_RestartInThePauseMenuAsksAndThenReloadsTheLevelRunning()
	{
		ShipIdentifier ship = StartLevel();
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);

		Click("ButtonRestart");
		// The confirm dialog's first button is OK.
		int title = Line("Would you like to restart the level?");
		// Searches from the title onward for the first button line and clicks it.
		Engine.Click(Engine.Screen.ToList().FindIndex(title, l => l.Contains(": Button ")));
		Engine.Step(2);

		Assert.Equal(Scenes.Levels[0], Application.loadedLevel);
		Assert.False(ship);
		Assert.NotNull(Find<ShipIdentifier>());
		Assert.False(Find<PauseMenu>().Paused);
		// The reloaded level runs at full speed.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J49_AShipTouchingACoinTakesItWithItsEffectAndText()
	{
		ShipIdentifier ship = StartLevel();
		GameObject coin = new GameObject("Coin");
		coin.transform.position = new Vector3(50, 50, 0);
		coin.AddComponent<BoxCollider>().isTrigger = true;
		coin.AddComponent<AudioSource>();
		new GameObject("Look").transform.parent = coin.transform;
		CoinPickup pickup = coin.AddComponent<CoinPickup>();
		pickup.Particle = new GameObject("Sparkle");
		pickup.Text = new GameObject("CoinText");
		Engine.Step();

		coin.transform.position = ship.transform.position;
		Engine.Step(3);

		Assert.False(coin);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => ((Transform)t).name.StartsWith("CoinText")));
	}

	static void ShowResults(int completedLevel, int nextLevel)
	{
		Application.LoadLevel(Scenes.MenuLoader);
		Engine.Step(3);
		// Arguments in order: the completed level, the next level, 1 of 4 pickups, and a time of
		// 83.45 s.
		ResultsScreen.ShowResults(ShipBlueprint.LoadDefaultShip(), completedLevel, nextLevel, 1, 4, TimeSpan.FromSeconds(83.45), true);
		Engine.Step(2);
	}

	[Fact]
	public void J50_ARepeatRunShowsItsMedalAndTheBestTimeRowWithItsOwnMedal()
	{
		Application.LoadLevel(Scenes.MenuLoader);
		Engine.Step(3);
		// Gold is 1:00 and silver 1:30, so the 83.45 s run earns silver and the 55 s best earns
		// gold; the silver medal line must come first.
		SteamService.timeTable.Gold[0] = new TimeEntry { Minutes = 1, Seconds = 0, Hundreths = 0 };
		SteamService.timeTable.Silver[0] = new TimeEntry { Minutes = 1, Seconds = 30, Hundreths = 0 };
		Profiles.CompletedLevel(2, TimeSpan.FromSeconds(55));

		ResultsScreen.ShowResults(ShipBlueprint.LoadDefaultShip(), 2, 3, 1, 4, TimeSpan.FromSeconds(83.45), false);
		Engine.Step(2);

		Line("Pickups:\nTime:\nBest time:");
		// 83.45 s shows as 01:23.45 and the 55 s best as 00:55.00.
		Line("1/4\n01:23.45\n00:55.00");
		Assert.True(Line("GUI/SilverMedal") < Line("GUI/GoldMedal"));
	}

	[Fact]
	public void J51_NextLoadsTheNextLevelAndEscapeTheMenu()
	{
		ShowResults(2, 3);
		Click("ButtonNext");
		Assert.Equal(3, Application.loadedLevel);

		ShowResults(2, 3);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);
		Assert.Equal(Scenes.MainMenu, Application.loadedLevel);
	}

	[Fact]
	public void J52_EditOnTheResultsOfTheLastDemoChapterChangesTheShipOfTheNextLevel()
	{
		ShowResults(2, 3);
		// After level 2 there is no Edit button; after level 4 there is.
		Assert.False(OnScreen("ButtonEdit"));

		ShowResults(4, 3);
		Click("ButtonEdit");
		Click("NewShipButton");
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);
		Line("Chapter Finished!");
		Click("ButtonNext");

		Assert.Equal(3, Application.loadedLevel);
		// New in the builder left a lone cabin, so the next level's ship has one module.
		Assert.Equal(1, ModuleCount(Find<ShipIdentifier>().Blueprint));
		// The Escape that left the builder is spent: the next one pauses the level.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Find<PauseMenu>().Paused);
	}

	[Fact]
	public void J53_AShipPreviewFitsTheCameraOnTheShipAndLeavesNothingBehind()
	{
		Application.LoadLevel(Scenes.MenuLoader);
		Engine.Step(3);
		Camera camera = new GameObject("Preview").AddComponent<Camera>();
		int objects = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Length;

		// The preview is drawn with the ship placed at y -1000.
		ShipPreview.RenderShipPreview(new RenderTexture(200, 100, 24), camera, ShipBlueprint.LoadDefaultShip(), new Vector3(0, -1000, 0));
		Engine.Step();

		Assert.True(camera.orthographic);
		Assert.Equal(0f, camera.transform.position.x, 0);
		// The camera is centred near x 0, at most 4 units below the ship's placement at y -1000.
		Assert.InRange(camera.transform.position.y, -1004f, -1000f);
		Assert.True(camera.orthographicSize > 1f);
		// The object count is back to what it was before the preview, so the ship built for it is
		// gone.
		Assert.Equal(objects, UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Length);
	}
}
