// The start: plays Unity's part. Builds each scene's objects in code (Scenes), loads scene 0, then runs
// frames and feeds the player's input from commands read on standard input (Program).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each scene index is registered with Engine alongside a builder that makes the scene's objects in
/// code. A builder creates roots through Root, wires their fields, then calls Activate once. The
/// static roots list carries the roots made since the last Activate or scene load.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Main loads this index first; its LevelLoad component is pointed at MainMenu.
	/// </summary>
	public const int MenuLoader = 0;
	public const int MainMenu = 1;
	public const int ResultsScreen = 5;
	/// <summary>
	/// BuildLevel1Movie sets its player's LevelToLoad to Levels[0], which is scene 2.
	/// </summary>
	public const int Level1Movie = 6;
	// Demo level ids (Demo.ConvertFromLevelID): chapters 1, 3 and 7 of the full game.
	public static readonly int[] Levels = { 2, 3, 4 };

	/// <summary>
	/// Activate empties this list, and so does each scene's loader before its build runs, so roots
	/// from an earlier build never get activated in a later scene.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Main calls this before its first Application.LoadLevel. Every level id shares BuildLevel, so
	/// the three level scenes differ only in their names, Level2 to Level4.
	/// </summary>
	public static void Register()
	{
		Add(MenuLoader, "MenuLoader", BuildMenuLoader);
		Add(MainMenu, "MainMenu", BuildMainMenu);
		foreach (int level in Levels)
		{
			Add(level, "Level" + level, BuildLevel);
		}
		Add(ResultsScreen, "ResultsScreen", BuildResultsScreen);
		Add(Level1Movie, "Level1Movie", BuildLevel1Movie);
	}

	/// <summary>
	/// The loader wraps build: it logs the load, clears roots, then builds. Its closure captures
	/// index and name.
	/// </summary>
	static void Add(int index, string name, Action build)
	{
		Engine.AddScene(index, name, () =>
		{
			Console.WriteLine("Scene " + index + " \"" + name + "\" loaded");
			roots.Clear();
			build();
		});
	}

	// Root objects start inactive so that their inspector values are in place before the first Awake,
	// as when Unity loads a scene; Activate wakes them in the order they were made.
	static GameObject Root(string name, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, z);
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// The child is not added to roots. Activate only sets the roots active, and callers add
	/// components after the parent is set, so a child takes effect with its root.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The roots wake in the order they were made. BuildLevel spawns its ship only after this call.
	/// </summary>
	static void Activate()
	{
		foreach (GameObject go in roots)
		{
			go.SetActive(true);
		}
		roots.Clear();
	}

	// Inspector values of the game's internal classes, set the way Unity's serializer does.
	static Component Add(GameObject go, string type, params object[] fieldsAndValues)
	{
		Component c = go.AddComponent(type);
		for (int i = 0; i < fieldsAndValues.Length; i += 2)
		{
			FieldInfo field = c.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			field.SetValue(c, fieldsAndValues[i + 1]);
		}
		return c;
	}

	/// <summary>
	/// Makes a blank texture named for what it shows, 32 by 32 unless another size is given.
	/// </summary>
	static Texture2D Art(string name, int width = 32, int height = 32)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// The "MainCamera" tag lets lookups through Camera.main find this camera, as
	/// FixedCameraTrigger's does. Levels place it at z -40 instead of -10.
	/// </summary>
	static Camera MainCamera(float z = -10f)
	{
		GameObject go = Root("Main Camera", 0f, 0f, z);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// Each sound is its own root, so it wakes in its own turn in Activate's order.
	/// </summary>
	static Sound NewSound(string name, bool music = false)
	{
		Sound sound = Root(name).AddComponent<Sound>();
		sound.IsMusic = music;
		if (music)
		{
			// The music itself is missing; a blank looping clip stands in for it.
			sound.audio.clip = new AudioClip { name = "MenuMusic" };
			sound.audio.loop = true;
		}
		return sound;
	}

	/// <summary>
	/// Every scene with a pointer calls this. The tooltip's renderer lives on the same object as
	/// the TimedTooltip that uses it.
	/// </summary>
	static void CursorAndTooltip()
	{
		Cursor cursor = Root("Cursor").AddComponent<Cursor>();
		cursor.NormalCursor = Art("Cursor");
		cursor.CloneCursor = Art("CloneCursor");
		cursor.GroupCursor = Art("GroupCursor");
		cursor.GroupCloneCursor = Art("GroupCloneCursor");

		GameObject tooltip = Root("TimedTooltip");
		TimedTooltipRenderer renderer = tooltip.AddComponent<TimedTooltipRenderer>();
		tooltip.AddComponent<TimedTooltip>().TooltipRenderer = renderer;
	}

	// The settings screen of the main menu and the pause menu; its volume sliders run from 0 to 1,
	// its quality slider (thumb size 1) over the six quality levels.
	static GUISSettings SettingsScreen()
	{
		GUISSettings settings = ScriptableObject.CreateInstance<GUISSettings>();
		settings.SoundSlider.End = 1f;
		settings.MusicSlider.End = 1f;
		// End is the count of quality names, not the last index. With six names End is 6, and with
		// a thumb of size 1 a slider whose value runs to end - size stops at 5.
		settings.GraphicsSlider.End = QualitySettings.names.Length;
		return settings;
	}

	/// <summary>
	/// Builds one "ShipBuilder" root with Grid, Controller and Background children; the grid's
	/// ConnectorCube is a grandchild. The controller and the builder share the same grid. The four
	/// sounds are made as later roots, so they wake after the builder.
	/// </summary>
	static ShipBuilder NewShipBuilder()
	{
		GameObject go = Root("ShipBuilder");
		ShipBuilderGrid grid = Child(go, "Grid").AddComponent<ShipBuilderGrid>();
		grid.ConnectorCube = Child(grid.gameObject, "ConnectorCube");
		ShipBuilderController controller = Child(go, "Controller").AddComponent<ShipBuilderController>();
		controller.Grid = grid;

		ShipBuilder builder = go.AddComponent<ShipBuilder>();
		builder.Controller = controller;
		builder.Grid = grid;
		builder.shipBuilderSkin = ScriptableObject.CreateInstance<GUISkin>();
		GameObject background = Child(go, "Background");
		background.AddComponent<MeshRenderer>();
		builder.BackgroundObject = background.transform;
		builder.EnterSound = NewSound("ShipBuilderEnterSound");
		builder.ConfirmSound = NewSound("ShipBuilderConfirmSound");
		builder.SelectSound = NewSound("ShipBuilderSelectSound");
		builder.CancelSound = NewSound("ShipBuilderCancelSound");
		return builder;
	}

	/// <summary>
	/// The LevelLoad here is aimed at MainMenu (1). CleanUpLegacyFiles is added by name with no
	/// fields set. SteamService gets blank time and part tables.
	/// </summary>
	static void BuildMenuLoader()
	{
		GameObject loader = Root("LevelLoad");
		loader.AddComponent<LevelLoad>().LevelId = MainMenu;
		Add(loader, "CleanUpLegacyFiles");

		SteamService steam = Root("SteamService").AddComponent<SteamService>();
		steam.TimeTable = ScriptableObject.CreateInstance<TimeTable>();
		steam.PartTable = ScriptableObject.CreateInstance<PartTable>();
		Activate();
	}

	/// <summary>
	/// The locator roots are empty named objects. They are made before NewMainMenu, so they exist
	/// and wake first.
	/// </summary>
	static void BuildMainMenu()
	{
		MainCamera();
		foreach (string locator in new[] { "LocatorSplash", "LocatorMain", "LocatorAdventure", "LocatorShipBuilder", "LocatorCredits", "LocatorBrowseShips", "LocatorSettings", "LocatorQuit", "LocatorLeaderboard" })
		{
			Root(locator);
		}

		NewMainMenu menu = Root("NewMainMenu").AddComponent<NewMainMenu>();
		menu.AdventureScreen = ScriptableObject.CreateInstance<GUISAdventure>();
		menu.AdventureScreen.RightPanel.Medals.GoldMedal = Art("GoldMedal");
		menu.AdventureScreen.RightPanel.Medals.SilverMedal = Art("SilverMedal");
		menu.CreditsScreen = ScriptableObject.CreateInstance<GUISCredits>();
		menu.MainScreen = ScriptableObject.CreateInstance<GUISScreen>();
		menu.SettingsScreen = SettingsScreen();
		menu.ShipOMaticScreen = ScriptableObject.CreateInstance<GUISShipOMatic>();
		menu.LeaderboardScreen = ScriptableObject.CreateInstance<GUISShipOMatic>();
		menu.WelcomeScreen = ScriptableObject.CreateInstance<GUISWelcome>();
		menu.VRScreenData = ScriptableObject.CreateInstance<GUISVR>();
		menu.QuitScreen = ScriptableObject.CreateInstance<GUISQuit>();
		menu.BuyScreen = ScriptableObject.CreateInstance<GUISQuit>();
		// Fourteen counts, all starting at zero.
		menu.PickupCount = new int[14];
		menu.AcceptSound = NewSound("AcceptSound");
		menu.BackSound = NewSound("BackSound");
		menu.SelectSound = NewSound("SelectSound");
		menu.Music = NewSound("Music", true);
		menu.DoubleClickTime = 0.3f;
		menu.mTransitionTime = 1f;
		menu.mTransitionSlowTime = 1f;
		menu.MusicFadeTime = 1f;
		// The locked leaderboard's message lives in the missing scene: placeholders naming what they hold.
		menu.LeaderboardLockedText = "LeaderboardLockedText";
		menu.LeaderboardLockedToolTip = "LeaderboardLockedToolTip";

		// GoToAdventure and VRScreen each hold a reference back to the menu, set before Activate.
		menu.AdventureObject = Root("GoToAdventure").AddComponent<GoToAdventure>();
		menu.AdventureObject.Menu = menu;
		menu.VRScreen = Root("VRScreen").AddComponent<VRScreen>();
		menu.VRScreen.MainMenu = menu;
		CursorAndTooltip();
		// The menu keeps this builder. BuildLevel makes one too but keeps no reference to it.
		menu.ShipBuilder = NewShipBuilder();
		Activate();
	}

	/// <summary>
	/// All three level scenes are built by this one method. The camera sits at z -40, and the ship
	/// spawn point is at (-20, 10).
	/// </summary>
	static void BuildLevel()
	{
		Camera camera = MainCamera(-40f);
		SmoothCameraFollow follow = camera.gameObject.AddComponent<SmoothCameraFollow>();
		AutomaticShipLoader loader = Root("ShipSpawnPoint", -20f, 10f).AddComponent<AutomaticShipLoader>();
		loader.MainCamera = follow;

		GameObject gui = Root("GUI");
		gui.AddComponent<GarlavexWidgetManagerComponent>();
		PauseMenu pause = gui.AddComponent<PauseMenu>();
		pause.SettingsScreen = SettingsScreen();
		pause.Skin = ScriptableObject.CreateInstance<GUISkin>();
		pause.ConfirmSettings = ScriptableObject.CreateInstance<GUISPauseConfirm>();
		pause.AcceptSound = NewSound("AcceptSound");
		pause.BackSound = NewSound("BackSound");
		pause.SelectSound = NewSound("SelectSound");
		pause.PauseSound = NewSound("PauseSound");
		pause.UnPauseSound = NewSound("UnPauseSound");
		pause.ClickSound = NewSound("ClickSound");

		// The HUD's digit and picture art is missing; blank textures named for what they show.
		DigitGui digits = ScriptableObject.CreateInstance<DigitGui>();
		// Each digit entry is named by its index, "0" through the last, and both its texture and
		// its GUI size are set to 32 by 32.
		for (int i = 0; i < digits.Data.Length; i++)
		{
			digits.Data[i].Texture = Art(i.ToString(CultureInfo.InvariantCulture));
			digits.Data[i].TextureWidth = digits.Data[i].GuiWidth = 32;
			digits.Data[i].TextureHeight = digits.Data[i].GuiHeight = 32;
		}
		// IngameGui is added by name, so its fields are filled through the field/value pairs.
		Add(gui, "IngameGui", "DigitTextures", digits, "TimerPicture", Art("Timer"), "TimeDivider", Art(":"),
			"PartPicture", Art("Parts"), "PartDividerPicture", Art("/"), "MultiplierPicture", Art("x"));

		Root("GameTimer").AddComponent<GameTimer>();
		GameObject light = Root("ShipLight");
		light.AddComponent<Light>();
		light.AddComponent<ShipLight>();
		CursorAndTooltip();
		NewShipBuilder();
		Activate();

		// The level's start code is not part of the scripts: it spawns the ship and points the camera at it.
		follow.target = loader.CreateShip().transform;
	}

	/// <summary>
	/// The render positions sit 1000 and 2000 units below the origin, apart from each other and
	/// from the camera at (0, 0, -10).
	/// </summary>
	static void BuildResultsScreen()
	{
		Camera camera = MainCamera();
		ResultsScreen results = Root("ResultsScreen").AddComponent<ResultsScreen>();
		results.MainCamera = camera;
		results.ShipRenderPosition = Root("ShipRenderPosition", 0f, -1000f).transform;
		results.ModuleRenderPosition = Root("ModuleRenderPosition", 0f, -2000f).transform;
		// No reference to this music is kept; it lives on as a root of the scene.
		NewSound("Music", true);
		CursorAndTooltip();
		results.ShipBuilder = NewShipBuilder();
		Root("GUI").AddComponent<GarlavexWidgetManagerComponent>();
		Activate();
	}

	static void BuildLevel1Movie()
	{
		Camera camera = MainCamera();
		camera.orthographic = true;

		// The intro movie is missing; a blank movie of its size and a length to sit through or skip.
		GameObject quad = Root("Movie");
		quad.AddComponent<MeshRenderer>().material.mainTexture = new MovieTexture { name = "Level1Movie", width = 1280, height = 720, duration = 10f };
		MoviePlayer player = quad.AddComponent<MoviePlayer>();
		player.AudioSource = quad.AddComponent<AudioSource>();
		player.MainCamera = camera;
		player.Settings = ScriptableObject.CreateInstance<RenderSettingsConfig>();
		// This is scene 2, the first demo level.
		player.LevelToLoad = Levels[0];
		Activate();
	}
}

public static class Program
{
	/// <summary>
	/// The loop ends on end of input, on "quit", or once Engine.QuitRequested is set, which is also
	/// checked between frames. Errors of the four caught kinds print as "? message" and the loop
	/// goes on; any other exception ends the program.
	/// </summary>
	public static int Main()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.MenuLoader);

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so "frames   3" splits into ["frames", "3"].
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "quit")
			{
				break;
			}
			try
			{
				// The trimmed line is passed along so Rest can recover text with its inner spaces.
				if (!Run(words, line.Trim()))
				{
					Console.WriteLine("? " + line.Trim() + "   (commands: frames N, screen, click N|TEXT, type N TEXT, slide N VALUE, key KEYCODE, hold KEYCODE, release KEYCODE, button NAME, axis NAME VALUE, mouse X Y [down|up] [left|right], menu STATE, quit)");
				}
			}
			catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		// This prints only when the game asked to quit, not after "quit" or end of input.
		if (Engine.QuitRequested)
		{
			Console.WriteLine("Application.Quit");
		}
		return 0;
	}

	// Input takes effect in the next frame that runs.
	static bool Run(string[] w, string line)
	{
		switch (w[0])
		{
			case "frames":
				// "frames" alone runs one frame, and "frames 60" runs sixty unless quit is
				// requested first.
				int frames = w.Length > 1 ? int.Parse(w[1], CultureInfo.InvariantCulture) : 1;
				for (int i = 0; i < frames && !Engine.QuitRequested; i++)
				{
					Engine.Step();
					// After each step, every URL the game opened since the last print is written
					// out once.
					for (; openedUrls < Engine.OpenedUrls.Count; openedUrls++)
					{
						Console.WriteLine("Application.OpenURL " + Engine.OpenedUrls[openedUrls]);
					}
				}
				return true;
			case "screen":
				foreach (string control in Engine.Screen)
				{
					Console.WriteLine(control);
				}
				return true;
			case "click":
				// A whole-number target clicks by index and anything else clicks by text. "click
				// 3" clicks control 3, while "click 3 4" is not an integer and is matched as text.
				string target = Rest(line, 1);
				if (int.TryParse(target, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
				{
					Engine.Click(number);
				}
				else
				{
					Engine.Click(target);
				}
				return true;
			case "type":
				// The index comes first, and the rest of the line, spaces included, is the text. A
				// missing index throws IndexOutOfRangeException, which Main catches.
				Engine.Type(int.Parse(w[1], CultureInfo.InvariantCulture), Rest(line, 2));
				return true;
			case "slide":
				Engine.Slide(int.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
				return true;
			case "key":
				Engine.PressKey(Key(w[1]));
				return true;
			case "hold":
				Engine.HoldKey(Key(w[1]));
				return true;
			case "release":
				Engine.ReleaseKey(Key(w[1]));
				return true;
			case "button":
				Engine.PressButton(w[1]);
				return true;
			case "axis":
				// The last word is the value; the words before it name the axis ("Mouse ScrollWheel").
				Engine.SetAxis(string.Join(" ", w, 1, w.Length - 2), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
				return true;
			case "mouse":
				// The position is always set. "mouse 10 20" moves the pointer without pressing
				// anything.
				Engine.SetMouse(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
				// Only a fifth word of "right" picks button 1; anything else uses button 0.
				int button = w.Length > 4 && w[4] == "right" ? 1 : 0;
				if (w.Length > 3 && w[3] == "down")
				{
					Engine.PressMouse(button);
				}
				else if (w.Length > 3 && w[3] == "up")
				{
					Engine.ReleaseMouse(button);
				}
				return true;
			case "menu":
				// Plays the menu scene's clickable objects, which call SetState with their screen.
				NewMainMenu menu = (NewMainMenu)UnityEngine.Object.FindObjectOfType(typeof(NewMainMenu));
				if (menu == null)
				{
					return false;
				}
				// State names match regardless of case. An unknown name throws ArgumentException,
				// which Main reports.
				menu.SetState((NewMainMenu.MenuState)Enum.Parse(typeof(NewMainMenu.MenuState), w[1], true));
				return true;
		}
		return false;
	}

	/// <summary>
	/// This is the index of the next Engine.OpenedUrls entry to print. It is static, so it carries
	/// over across scene loads.
	/// </summary>
	static int openedUrls;

	// The text after the first n words, spaces kept.
	static string Rest(string line, int n)
	{
		string rest = line;
		for (int i = 0; i < n; i++)
		{
			rest = rest.TrimStart();
			int space = rest.IndexOf(' ');
			rest = space < 0 ? "" : rest.Substring(space + 1);
		}
		return rest;
	}

	static KeyCode Key(string name)
	{
		// The match ignores case, so "space" gives KeyCode.Space. An unknown name throws
		// ArgumentException, which Main catches.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}
}
