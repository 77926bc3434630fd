using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Set-up and screen look-ups the test classes share.
public static class TestSupport
{
	// A fresh temporary folder made the user's HOME, where the game keeps its files and prefs.
	public static string NewHome()
	{
		string home = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		return home;
	}

	// A test's start: the engine reset and a new HOME, whose profile file the next Profiles.Initialize reads.
	public static string ResetWithNewHome()
	{
		Engine.Reset();
		string home = NewHome();
		Profiles.EditorCleanup();
		return home;
	}

	public static string ProfileFile
	{
		get { return FilePath.ProfilePath + "DemoProfiles.data"; }
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public static ShipBlueprint Lander()
	{
		ShipBlueprint ship = ShipBlueprint.LoadDefaultShip();
		ship.AddModule(new ShipModuleBlueprint("Standard", "ModuleJ"), new Point(0, -2));
		ship.Name = "Lander";
		return ship;
	}

	public static int ModuleCount(ShipBlueprint ship)
	{
		return ship.Cast<object>().Count();
	}

	// The builder object as a scene holds it: controller and grid beside the ShipBuilder, a main
	// camera and the widget manager.
	public static ShipBuilder ShipBuilderScene()
	{
		new GameObject("Widgets").AddComponent<GarlavexWidgetManagerComponent>();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject root = new GameObject("ShipBuilder");
		root.active = false;
		ShipBuilder builder = root.AddComponent<ShipBuilder>();
		builder.Controller = root.AddComponent<ShipBuilderController>();
		GameObject grid = new GameObject("Grid");
		grid.transform.parent = root.transform;
		builder.Grid = builder.Controller.Grid = grid.AddComponent<ShipBuilderGrid>();
		builder.Grid.ConnectorCube = new GameObject("ConnectorCube");
		builder.BackgroundObject = new GameObject("Background").AddComponent<MeshRenderer>().transform;
		builder.EnterSound = builder.ConfirmSound = builder.SelectSound = builder.CancelSound = root.AddComponent<Sound>();
		builder.shipBuilderSkin = ScriptableObject.CreateInstance<GUISkin>();
		root.active = true;
		return builder;
	}

	public static int TextField()
	{
		return Engine.Screen.ToList().FindIndex(l => l.Contains(": TextField "));
	}

	public static void Key(KeyCode key, int frames = 2)
	{
		Engine.PressKey(key);
		Engine.Step(frames);
	}

	static int LineContaining(string part)
	{
		int line = Engine.Screen.ToList().FindIndex(l => l.Contains(part));
		Assert.True(line >= 0, "no " + part + " in\n" + string.Join("\n", Engine.Screen));
		return line;
	}

	// Screen look-ups of the control whose quoted text is the given text.
	public static class WholeText
	{
		public static int Line(string text)
		{
			return LineContaining("\"" + text + "\"");
		}

		public static bool OnScreen(string text)
		{
			return Engine.Screen.Any(l => l.Contains("\"" + text + "\""));
		}

		public static void Click(string text)
		{
			Engine.Click(Line(text));
			Engine.Step(2);
		}
	}

	// The same look-ups by the start of a control's text.
	public static class StartOfText
	{
		public static int Line(string start)
		{
			return LineContaining("\"" + start);
		}

		public static bool OnScreen(string start)
		{
			return Engine.Screen.Any(l => l.Contains("\"" + start));
		}

		public static void Click(string start)
		{
			Engine.Click(Line(start));
			Engine.Step(2);
		}
	}
}
