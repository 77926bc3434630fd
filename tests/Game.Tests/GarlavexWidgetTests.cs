/*
 * Drives the Garlavex widget types through simulated frames and checks what they record on the
 * engine's screen and the events they raise. Each test constructs a fresh home directory and
 * deletes it on dispose. A test first picks one of two roots: Widgets() empties the manager and
 * adds a GuiHost whose OnGUI calls UpdateGUI, while Dialogs() adds the full manager component and
 * initializes Profiles. Line and At then locate controls among the recorded screen lines. Scaled
 * turns a virtual-layout rectangle into the expected screen rectangle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarlavexWidgetTests : IDisposable
{
	// Plays GarlavexWidgetManagerComponent's OnGUI part without the dialogs its Awake builds.
	class GuiHost : MonoBehaviour
	{
		void OnGUI() { GarlavexWidgetManager.UpdateGUI(); }
	}

	/// <summary>
	/// Directory from TestSupport.ResetWithNewHome, created fresh for each test and removed in
	/// Dispose.
	/// </summary>
	readonly string home;

	public GarlavexWidgetTests()
	{
		home = TestSupport.ResetWithNewHome();
	}

	public void Dispose()
	{
		// Deleting recursively removes whatever the test wrote under the home directory.
		Directory.Delete(home, true);
	}

	// The widget manager's root alone, for widgets tried on their own.
	static void Widgets()
	{
		// Emptying the manager first keeps widgets added by an earlier test off this test's
		// screen.
		GarlavexWidgetManager.RemoveAllWidgets();
		new GameObject("Gui").AddComponent<GuiHost>();
	}

	// The widget manager with its dialogs, as the menus have it.
	static void Dialogs()
	{
		new GameObject("Widgets").AddComponent<GarlavexWidgetManagerComponent>();
		Profiles.Initialize();
	}

	/// <summary>
	/// Finds a screen line either by a control's quoted text or by the word after ": ", which is
	/// how Line("TextField") finds a control by its kind. FindIndex gives -1 when no line matches.
	/// </summary>
	static int Line(string text)
	{
		return Engine.Screen.ToList().FindIndex(l => l.Contains("\"" + text + "\"") || l.Contains(": " + text + " "));
	}

	// The recorded screen rectangle of the control showing text.
	static string At(string text)
	{
		string line = Engine.Screen[Line(text)];
		// The rectangle is the last bracketed part of the line, as in "0: Button \"BackButton\"
		// [0,0,0,0]".
		return line.Substring(line.LastIndexOf('['));
	}

	// Where a virtual-layout rectangle lands on the screen.
	static string Scaled(float x, float y, float w, float h)
	{
		// Scale factors from the virtual Width and Height to the real screen size. Each edge is
		// then rounded to whole pixels, so small rectangles can be off by one pixel after
		// rounding.
		float sx = Screen.width / GarlavexWidgetManager.Width, sy = Screen.height / GarlavexWidgetManager.Height;
		return string.Format("[{0},{1},{2},{3}]", Mathf.RoundToInt(x * sx), Mathf.RoundToInt(y * sy), Mathf.RoundToInt(w * sx), Mathf.RoundToInt(h * sy));
	}

	static GarlavexLabel Label(string text, float x, float y, bool enabled = true)
	{
		// The size is fixed at 100x20, which the expected rectangles in the container test rely
		// on.
		var label = new GarlavexLabel { position = new Rect(x, y, 100, 20), enabled = enabled };
		label.content.text = text;
		return label;
	}

	[Fact]
	public void Toggle_AClickFlipsTheValueAndRaisesValueChangedOnce()
	{
		Widgets();
		var toggle = new GarlavexToggle { content = new GUIContent("Timer"), position = new Rect(10, 10, 100, 20) };
		var raised = new List<bool>();
		toggle.ValueChanged += (sender, value) => raised.Add(value);
		GarlavexWidgetManager.AddWidget(toggle);
		// Calling Step before the click gives the toggle a frame in which it is drawn, so Click
		// can find it by its text.
		Engine.Step();

		Engine.Click("Timer");
		Engine.Step(3);

		Assert.True(toggle.toggleValue);
		Assert.Equal(new[] { true }, raised);

		// A locked toggle ignores clicks, and a value set by code raises nothing.
		toggle.toggleEnabled = false;
		Engine.Click("Timer");
		// Set from code, so ValueChanged must not fire; raised still holds only the one value from
		// the click.
		toggle.toggleValue = false;
		Engine.Step(2);
		Assert.False(toggle.toggleValue);
		Assert.Single(raised);
	}

	[Fact]
	public void Sliders_RaiseValueChangedWithTheSlidValueClampedToTheirRange()
	{
		Widgets();
		var volume = new GarlavexSlider { start = 0, end = 1, value = 0.5f, position = new Rect(0, 0, 100, 20) };
		var raised = new List<float>();
		volume.ValueChanged += (sender, value) => raised.Add(value);
		// Four resolutions: the thumb of size 1 leaves the indices 0..3.
		var resolution = new GarlavexDiscreteSlider { start = 0, end = 4, size = 1, position = new Rect(0, 40, 100, 20) };
		var steps = new List<int>();
		resolution.ValueChanged += (sender, value) => steps.Add(value);
		GarlavexWidgetManager.AddWidget(volume);
		GarlavexWidgetManager.AddWidget(resolution);
		// Two frames with no input, so a value set in the initializer must raise nothing.
		Engine.Step(2);
		Assert.Empty(raised);

		Engine.Slide(0, 0.25f);
		// For the discrete slider, 1.6 becomes index 2. Its later slide to 9 is held at 3, which
		// is end 4 minus thumb size 1.
		Engine.Slide(1, 1.6f);
		Engine.Step();
		// 7 lies past end 1, so the continuous slider stops at 1 and raises 1, not 7.
		Engine.Slide(0, 7f);
		Engine.Slide(1, 9f);
		Engine.Step(2);

		Assert.Equal(new[] { 0.25f, 1f }, raised);
		Assert.Equal(1f, volume.value);
		Assert.Equal(new[] { 2, 3 }, steps);
		Assert.Equal(3, resolution.value);
	}

	[Fact]
	public void TextField_KeepsAtMostMaxLengthAlphaNumericCharacters()
	{
		Widgets();
		var field = new GarlavexTextField { maxLength = 6, basicAlphaNumeric = true, position = new Rect(0, 0, 200, 20) };
		var raised = new List<string>();
		field.TextChanged += (sender, text) => raised.Add(text);
		GarlavexWidgetManager.AddWidget(field);
		Engine.Step();

		// The filter drops the space, '_', '!' and '-', which leaves "Bob1stpilot". maxLength 6
		// then cuts this to "Bob1st", and TextChanged fires once, with the final text only.
		Engine.Type(0, "Bob 1_st!-pilot");
		Engine.Step(2);

		Assert.Equal("Bob1st", field.text);
		Assert.Equal(new[] { "Bob1st" }, raised);
	}

	[Fact]
	public void Containers_DrawTheirEnabledChildrenAndNotTheirDisabledOnes()
	{
		Widgets();
		// Children are placed relative to the group, so the label at (10,20) inside (100,50) is
		// expected at (110,70).
		var group = new GarlavexGroup { position = new Rect(100, 50, 300, 300) };
		group.Add(Label("InGroup", 10, 20));
		group.Add(Label("HiddenInGroup", 10, 40, false));
		// Centred: the 200x100 box around both children sits in the middle of 1000x800.
		var center = new GarlavexCenterWidgets { position = new Rect(0, 0, 1000, 800) };
		center.AddWidget(new GarlavexBox { content = new GUIContent("Frame"), position = new Rect(0, 0, 200, 100) });
		center.AddWidget(Label("HiddenInCenter", 0, 0, false));
		// Relative to the scroll view at (500,0), the label at y 300 lies below the 100-high view.
		// With autoResize set it is still drawn, and is expected at (500,300).
		var scroll = new GarlavexScrollview { position = new Rect(500, 0, 100, 100), autoResize = true };
		scroll.AddWidget(Label("InScroll", 0, 300));
		scroll.AddWidget(Label("HiddenInScroll", 0, 0, false));
		var skin = new GarlavexSkin();
		skin.AddWidget(Label("InSkin", 0, 0));
		skin.AddWidget(Label("HiddenInSkin", 0, 0, false));
		// The test expects the grid's first item 24 units below the toolbox's top, at 64x64.
		var tools = new GarlavexToolBox { position = new Rect(0, 600, 200, 200) };
		tools.Groups.Add(new GarlavexToolGroup());
		tools.Groups[0].Header.content.text = "Tools";
		tools.Groups[0].Grid.Items.Add(new GarlavexBox { content = new GUIContent("Tool") });
		var hiddenGroup = new GarlavexToolGroup { enabled = false };
		hiddenGroup.Header.content.text = "HiddenTools";
		tools.Groups.Add(hiddenGroup);
		// Padding 8 around the 100x20 label at (300,100) gives the box at (292,92) with size
		// 116x36.
		var animated = new GarlavexAnimated(Label("Animated", 300, 100), null, 8);
		foreach (IGarlavexWidget widget in new IGarlavexWidget[] { group, center, scroll, skin, tools, animated, new GarlavexColor(Label("Faded", 0, 0)), new GarlavexColor(Label("HiddenFaded", 0, 0, false)) })
		{
			GarlavexWidgetManager.AddWidget(widget);
		}
		// A disabled widget added straight to the manager root must also stay off the screen.
		GarlavexWidgetManager.AddWidget(Label("HiddenAtRoot", 0, 0, false));

		Engine.Step();

		Assert.Equal(Scaled(110, 70, 100, 20), At("InGroup"));
		Assert.Equal(Scaled(400, 350, 200, 100), At("Frame"));
		Assert.Equal(Scaled(500, 300, 100, 20), At("InScroll"));
		Assert.Equal(Scaled(0, 0, 100, 20), At("InSkin"));
		Assert.Equal(Scaled(0, 624, 64, 64), At("Tool"));
		// The animated box, drawn just before its widget, surrounds it by the padding on every side.
		string box = Engine.Screen[Line("Animated") - 1];
		Assert.Equal(Scaled(292, 92, 116, 36), box.Substring(box.LastIndexOf('[')));
		Assert.True(Line("Tools") >= 0 && Line("Faded") >= 0);
		// Every disabled widget carries "Hidden" in its text, so a single check covers all
		// containers.
		Assert.DoesNotContain(Engine.Screen, l => l.Contains("Hidden"));
	}

	[Fact]
	public void Scale_MapsTheVirtualLayoutOntoTheWholeScreen()
	{
		Widgets();
		// The box covers the bottom-right quarter of the virtual layout, so it should fill the
		// bottom-right quarter of the real screen at any resolution.
		GarlavexWidgetManager.AddWidget(new GarlavexBox { content = new GUIContent("Corner"), position = new Rect(GarlavexWidgetManager.Width / 2, GarlavexWidgetManager.Height / 2, GarlavexWidgetManager.Width / 2, GarlavexWidgetManager.Height / 2) });

		Engine.Step();

		Assert.Equal(string.Format("[{0},{1},{0},{1}]", Screen.width / 2, Screen.height / 2), At("Corner"));
	}

	[Fact]
	public void Cursor_FollowsTheMouseWithinTheScreen()
	{
		Cursor.Visible = false;
		new GameObject("Cursor").AddComponent<Cursor>();

		Engine.SetMouse(100, 200);
		Engine.Step();
		Assert.Equal(new Point(100, 200), Cursor.Position);
		// GUI coordinates count y from the top, so mouse y 200 becomes Screen.height - 200.
		Assert.Equal(Screen.height - 200, Cursor.GUIPosition.y);

		// Both coordinates fall outside the screen, so they are clamped: x to Screen.width - 1,
		// and -3 to 0.
		Engine.SetMouse(5000, -3);
		Engine.Step();
		Assert.Equal(new Point(Screen.width - 1, 0), Cursor.Position);
	}

	[Fact]
	public void CreateProfileDialog_CentresItsFieldAndCreatesTheProfileUnderTheFilteredCappedName()
	{
		Dialogs();
		bool created = false;
		GUIDialogs.CreateDialog.ShowCreate(ok => created = ok, true);
		Engine.Step();
		int field = Line("TextField");
		// The 400x200 dialog sits in the middle of the 1280x720 layout.
		Assert.EndsWith("[480,330,320,32]", Engine.Screen[field]);

		// Filtering leaves "AcepilotNo1ofthewholegalaxy" (27 characters). The cap keeps the first
		// 25, "AcepilotNo1ofthewholegala".
		Engine.Type(field, "Ace pilot! No_1 of the whole galaxy");
		Engine.Step();
		Engine.Click("ButtonOK");
		Engine.Step();

		Assert.True(created);
		Assert.Equal("AcepilotNo1ofthewholegala", Profiles.SelectedProfile.Name);
	}

	[Fact]
	public void ManageProfiles_AClickOnAProfileRowSelectsItForLoading()
	{
		Dialogs();
		Profiles.CreateProfile("Alice", false);
		// Bob is created with the second argument true and Alice with false. The test then expects
		// the clicked row, not that argument, to pick the loaded profile.
		Profiles.CreateProfile("Bob", true);
		GUIDialogs.ManageDialog.Show();
		Engine.Step();

		Engine.Click("Alice");
		Engine.Step();
		Engine.Click("ButtonLoad");
		Engine.Step();

		Assert.Equal("Alice", Profiles.SelectedProfile.Name);

		// The dialogs are game statics: closed again, the manager blocks no later menu.
		Engine.Click("ButtonExit");
		Engine.Step();
		Assert.False(GUIDialogs.ManageDialog.Enabled);
	}
}
