/*
 * Tests for player profiles, stored ship blueprints, the save/load dialog and the pause menu's
 * sound slider. Each test starts from a reset engine and a fresh temporary HOME made by the
 * constructor. Profile and ship tests call Profiles and ShipBlueprint directly, then check what a
 * fresh load reads back from disk. Dialog tests build a small scene with MakeDialogScene, step
 * frames, type and click on the engine's text screen, and then check the dialog's events, its
 * InUse flag and the stored ships. Dispose puts the static sound volume back and deletes the HOME
 * folder along with everything the test wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.WholeText;

public class ProfilesAndDialogsTests : IDisposable
{
	// Plays the part of the menus that drive the dialog from their Update.
	class DialogDriver : MonoBehaviour
	{
		/// <summary>
		/// This must be set before the first Engine.Step, because Update dereferences it on every
		/// frame.
		/// </summary>
		public SaveLoadDialog Dialog;
		void Update() { Dialog.Update(); }
	}

	readonly string home;

	public ProfilesAndDialogsTests()
	{
		// Each test gets its own GUID-named HOME, so profile and ship files written by one test
		// are not seen by another.
		home = ResetWithNewHome();
	}

	public void Dispose()
	{
		// The settings sliders' volume is a game static; later tests hear sounds at full volume again.
		Sound.SoundVolume = 1f;
		// The recursive delete removes the profile file and the folders the game created under
		// this HOME.
		Directory.Delete(home, true);
	}

	static Sound MakeSound(string name)
	{
		return new GameObject(name).AddComponent<Sound>();
	}

	// The widget manager, a profile, a ship builder with its sounds and a dialog driven every frame.
	static SaveLoadDialog MakeDialogScene(out ShipBuilder builder)
	{
		new GameObject("Widgets").AddComponent<GarlavexWidgetManagerComponent>();
		Profiles.Initialize();
		Profiles.CreateProfile("Pilot", true);

		// The dialog uses only the builder's sounds (and the builder itself for Edit, not used here).
		builder = new GameObject("ShipBuilder").AddComponent<ShipBuilder>();
		// The builder is disabled so its own Update does not run. The dialog only reads the four
		// sound fields set below.
		builder.enabled = false;
		builder.EnterSound = MakeSound("EnterSound");
		builder.ConfirmSound = MakeSound("ConfirmSound");
		builder.SelectSound = MakeSound("SelectSound");
		builder.CancelSound = MakeSound("CancelSound");

		var dialog = new SaveLoadDialog();
		// The driver is what calls Dialog.Update each frame in this scene; without it the dialog
		// would neither draw nor react to clicks.
		new GameObject("Driver").AddComponent<DialogDriver>().Dialog = dialog;
		return dialog;
	}

	[Fact]
	public void CreateProfile_WritesTheDemoFileUnderTheProfileFolderAndAFreshLoadReadsItBack()
	{
		Profiles.Initialize();
		Profiles.CreateProfile("Alice", false);
		// Bob is created with true, and a reload reports him as the selected profile. Alice is
		// created with false.
		Profiles.CreateProfile("Bob", true);

		Assert.StartsWith(home, ProfileFile);
		Assert.True(File.Exists(ProfileFile));

		// Dropping the in-memory state and initializing again forces the names, the selection and
		// level 2's unlock to come from the file alone.
		Profiles.EditorCleanup();
		Profiles.Initialize();

		// The profiles come back in creation order: Alice first, then Bob.
		Assert.Equal(new[] { "Alice", "Bob" }, Profiles.PlayerProfiles.Select(p => p.Name));
		Assert.Equal("Bob", Profiles.SelectedProfile.Name);
		Assert.True(Profiles.IsLevelUnlocked(2));
	}

	[Fact]
	public void CreateProfile_RefusesADuplicateEmptyOrOverlongNameAndLeavesTheFileUnchanged()
	{
		Profiles.Initialize();
		Profiles.CreateProfile("Alice", true);
		byte[] before = File.ReadAllBytes(ProfileFile);

		// Lower-case "alice" is refused as a duplicate of "Alice", so name matching ignores case.
		// An empty name and a name one character over MaxProfileNameLength are refused too.
		Assert.Throws<ArgumentException>(() => Profiles.CreateProfile("alice", true));
		Assert.Throws<ArgumentException>(() => Profiles.CreateProfile("", true));
		Assert.Throws<ArgumentException>(() => Profiles.CreateProfile(new string('x', Profiles.MaxProfileNameLength + 1), true));

		// The byte-for-byte comparison shows that no refused call rewrote the file, and only Alice
		// is still listed.
		Assert.Equal(before, File.ReadAllBytes(ProfileFile));
		Assert.Single(Profiles.PlayerProfiles);
	}

	[Fact]
	public void SaveShip_IsListedWithTheSameModulesAndTheDefaultShipsNameIsRefused()
	{
		ShipBlueprint ship = Lander();
		ShipBlueprint.SaveShip(ship);

		// LoadShips puts the default ship first, so the list here holds two ships: the default and
		// the Lander.
		List<ShipBlueprint> listed = ShipBlueprint.LoadShips();
		Assert.Equal(ShipBlueprint.DefaultShipName, listed[0].Name);
		ShipBlueprint loaded = listed.Single(s => s.Name == "Lander");
		Assert.True(ShipBlueprint.IsSameShip(ship, loaded));
		// Lander is the default ship plus one ModuleJ, so the loaded copy has exactly one more
		// module than the default.
		Assert.Equal(ShipBlueprint.LoadDefaultShip().Cast<object>().Count() + 1, loaded.Cast<object>().Count());

		// This name differs from the default ship's only in case, and it is still refused. The
		// store keeps its two ships.
		ship.Name = "defaultship";
		Assert.Throws<UnauthorizedAccessException>(() => ShipBlueprint.SaveShip(ship));
		Assert.Equal(2, ShipBlueprint.LoadShips().Count);
	}

	[Fact]
	public void SaveLoadDialog_SavesUnderTheTypedNameButNeverUnderTheDefaultShipsName()
	{
		ShipBuilder builder;
		SaveLoadDialog dialog = MakeDialogScene(out builder);
		var saved = new List<string>();
		dialog.OnShipSaved += saved.Add;
		ShipBlueprint ship = ShipBlueprint.LoadDefaultShip();
		dialog.ShowSaveDialog(builder, ship);
		// Two frames let the driver run the dialog's Update so its controls appear in the screen
		// text.
		Engine.Step(2);

		// The read-only default ship's name is not offered, and typing it keeps Save disabled.
		Engine.Type(TextField(), "DefaultShip");
		Engine.Step(2);
		Assert.True(OnScreen("ButtonSaveDisabled"));
		// Clicking the disabled button must not save, so OnShipSaved is not raised.
		Engine.Click("ButtonSaveDisabled");
		Engine.Step(2);
		Assert.Empty(saved);

		Engine.Type(TextField(), "Glider");
		Engine.Step(2);
		Engine.Click("ButtonSave");
		Engine.Step(2);

		Assert.Equal(new[] { "Glider" }, saved);
		Assert.False(dialog.InUse);
		// Saving renames the passed blueprint in place, and the stored copy matches it.
		Assert.Equal("Glider", ship.Name);
		Assert.True(ShipBlueprint.IsSameShip(ship, ShipBlueprint.LoadShip("Glider")));
	}

	[Fact]
	public void SaveLoadDialog_LoadRaisesOnShipLoadedWithTheChosenShipAndCancelRaisesOnCanceled()
	{
		ShipBlueprint.SaveShip(Lander());
		ShipBuilder builder;
		SaveLoadDialog dialog = MakeDialogScene(out builder);
		var loaded = new List<ShipBlueprint>();
		int canceled = 0;
		dialog.OnShipLoaded += loaded.Add;
		dialog.OnCanceled += () => canceled++;

		dialog.ShowLoadDialog(builder);
		Engine.Step(2);
		Assert.True(dialog.InUse);
		// Load stays disabled until a ship in the list has been clicked.
		Assert.True(OnScreen("ButtonLoadDisabled"));
		Engine.Click("Lander");
		Engine.Step(2);
		Engine.Click("ButtonLoad");
		Engine.Step(2);

		Assert.False(dialog.InUse);
		Assert.Equal(0, canceled);
		Assert.Equal("Lander", Assert.Single(loaded).Name);
		// The loaded blueprint matches a freshly built Lander module for module, not only by name.
		Assert.True(ShipBlueprint.IsSameShip(Lander(), loaded[0]));

		dialog.ShowLoadDialog(builder);
		Engine.Step(2);
		// Exit raises OnCanceled once and does not raise OnShipLoaded, so loaded still holds one
		// ship.
		Engine.Click("ButtonExit");
		Engine.Step(2);

		Assert.False(dialog.InUse);
		Assert.Equal(1, canceled);
		Assert.Single(loaded);
	}

	[Fact]
	public void SaveLoadDialog_DeletesAStoredShipButNotTheDefaultShip()
	{
		ShipBlueprint.SaveShip(Lander());
		ShipBuilder builder;
		SaveLoadDialog dialog = MakeDialogScene(out builder);
		dialog.ShowLoadDialog(builder);
		Engine.Step(2);

		// With the default ship picked, Delete is disabled, because that ship is read-only.
		Engine.Click(ShipBlueprint.DefaultShipName);
		Engine.Step(2);
		Assert.True(OnScreen("ButtonDeleteDisabled"));

		Engine.Click("Lander");
		Engine.Step(2);
		Engine.Click("ButtonDelete");
		Engine.Step(2);
		// The confirm dialog's OK button.
		Engine.Click("ButtonOK");
		Engine.Step(2);

		// After the confirm, both the stored file and the list entry are gone, but the dialog
		// stays open.
		Assert.Null(ShipBlueprint.LoadShip("Lander"));
		Assert.False(OnScreen("Lander"));
		Assert.True(dialog.InUse);
	}

	[Fact]
	public void SoundSlider_SetsSoundVolumeAndTheVolumeASoundPlaysAt()
	{
		PlayerPrefs.SetString("Quality", "Good");
		// Only a level's ship builder clears this flag, and this scene has none.
		RepairPod.ConsumedInput = false;
		// The pause menu blurs the main camera's view.
		new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Widgets").AddComponent<GarlavexWidgetManagerComponent>();
		var pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
		pause.SettingsScreen = ScriptableObject.CreateInstance<GUISSettings>();
		pause.ConfirmSettings = ScriptableObject.CreateInstance<GUISPauseConfirm>();
		pause.Skin = ScriptableObject.CreateInstance<GUISkin>();
		// The asset's sliders run from silent to full volume.
		pause.SettingsScreen.SoundSlider.End = 1f;
		pause.SettingsScreen.MusicSlider.End = 1f;
		pause.AcceptSound = MakeSound("Accept");
		pause.BackSound = MakeSound("Back");
		pause.SelectSound = MakeSound("Select");
		pause.PauseSound = MakeSound("Pause");
		pause.UnPauseSound = MakeSound("UnPause");
		pause.ClickSound = MakeSound("Click");
		Sound engine = MakeSound("Engine");
		engine.Volume = 0.5f;
		// Two frames let the pause menu start before Escape opens it.
		Engine.Step(2);

		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);
		Engine.Click("ButtonSettings");
		Engine.Step(2);
		// The sound slider sits on the line after the "SoundLabel" text. It is slid to 0.4 of its
		// 0..1 range.
		Engine.Slide(Line("SoundLabel") + 1, 0.4f);
		Engine.Step(2);
		Engine.Click("SaveButton");
		Engine.Step(2);

		// SaveButton stores the slider's value in the static Sound.SoundVolume.
		Assert.Equal(0.4f, Sound.SoundVolume, 3);
		engine.Play();
		// A sound plays at its own volume times SoundVolume: 0.5 × 0.4 = 0.2.
		Assert.Equal(0.2f, engine.AudioSource.volume, 3);
	}
}
