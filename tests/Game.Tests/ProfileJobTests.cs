/*
 * Tests the profile store two ways: through the manager screens, opened by OpenManager with keys
 * and clicks, and through the static Profiles API. Stored rereads the profile file after clearing
 * memory, so asserts on its result check what was written rather than what is cached. Each test
 * gets its own home directory, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;
using static TestSupport.WholeText;

// Profiles (jobs J22-J29): the profile manager reached from the menu's settings, the profile file and
// the static API that level code and editor tools call.
public class ProfileJobTests : IDisposable
{
	/// <summary>
	/// The per-test home directory, deleted with its profile file in Dispose.
	/// </summary>
	readonly string home;

	public ProfileJobTests()
	{
		home = ResetWithNewHome();
		Scenes.Register();
	}

	public void Dispose()
	{
		Directory.Delete(home, true);
	}

	// The names, a fresh read of the profile file gives, and its selected one.
	static string[] Stored(out string selected)
	{
		// Reset comes before EditorCleanup because the editor calls throw
		// InvalidOperationException once the engine has stepped. After the cleanup, Initialize
		// reads only what is on disk.
		Engine.Reset();
		Profiles.EditorCleanup();
		Profiles.Initialize();
		// Null when the file has no selected profile, as with an empty file.
		selected = Profiles.SelectedProfile == null ? null : Profiles.SelectedProfile.Name;
		return Profiles.PlayerProfiles.Select(p => p.Name).ToArray();
	}

	// The profile manager as the player opens it: menu, Settings, Profile; the first name is selected.
	static void OpenManager(params string[] names)
	{
		Profiles.Initialize();
		foreach (string name in names)
		{
			// Only the first name is created as selected, so the manager opens with it loaded.
			Profiles.CreateProfile(name, name == names[0]);
		}
		Application.LoadLevel(Scenes.MenuLoader);
		Engine.Step(3);
		Key(KeyCode.Return);
		Click("SettingsButton");
		Click("ProfileButton");
		Line("Profile Manager");
	}

	[Fact]
	public void J22_TheManagersNewDialogRefusesATakenNameAndEscapeCancelsIt()
	{
		OpenManager("Ada");
		Click("ButtonNew");
		Line("Create profile");
		Assert.False(OnScreen("Profile Manager"));

		// The name differs only in case from an existing one and is refused: OK is disabled,
		// Return does nothing and Escape cancels.
		Engine.Type(TextField(), "ADA");
		Engine.Step();
		Line("ButtonOKDisabled");
		Key(KeyCode.Return);
		Key(KeyCode.Escape);
		Line("Profile Manager");
		Assert.Single(Profiles.PlayerProfiles);

		Click("ButtonNew");
		Engine.Type(TextField(), "Bob");
		Engine.Step();
		Key(KeyCode.Return);
		Line("Profile Manager");
		Line("Bob");

		string selected;
		// Profiles are kept in creation order, and a newly created profile becomes the selected
		// one.
		Assert.Equal(new[] { "Ada", "Bob" }, Stored(out selected));
		Assert.Equal("Bob", selected);
	}

	[Fact]
	public void J22_AtTwentyProfilesNewAndCopyOnlyShowTheLimitMessage()
	{
		// Twenty profiles reach the limit, so New and Copy each show the message and create
		// nothing.
		OpenManager(Enumerable.Range(1, 20).Select(i => "P" + i).ToArray());
		Click("ButtonNew");
		Line("Can't create a new profile.\nThe profile limit is reached.");
		Click("ButtonOK");
		Click("ButtonCopy");
		Line("Can't create a new profile.\nThe profile limit is reached.");
		Click("ButtonOK");
		Assert.False(OnScreen("Create profile"));
		Assert.Equal(20, Profiles.PlayerProfiles.Count);
	}

	[Fact]
	public void J23_CopyMakesASelectedProfileWithTheSameProgressAndTimer()
	{
		// This profile gets its progress before OpenManager adds and selects the other one, so the
		// copy must carry over progress from an unselected profile.
		Profiles.Initialize();
		Profiles.CreateProfile("Bob", false);
		Profiles.SelectProfile("Bob");
		Profiles.UseTimer(true);
		Profiles.CompletedLevel(2, TimeSpan.FromSeconds(42));
		Profiles.ModulePickedUp("Standard:ModuleY", System.Guid.NewGuid());
		OpenManager("Ada");

		Click("Bob");
		Click("ButtonCopy");
		Line("Copy profile");
		Engine.Type(TextField(), "Bea");
		Engine.Step();
		Click("ButtonCopy");

		Line("Profile Manager");
		Assert.Equal("Bea", Profiles.SelectedProfile.Name);
		Assert.Equal(TimeSpan.FromSeconds(42), Profiles.GetBestTime(2));
		// A fresh profile counts 6 pickups, as the 6/60 in the next test shows; the one module
		// picked up makes 7.
		Assert.Equal(7, Profiles.SelectedProfile.PickupFoundCount);
		Assert.True(Profiles.UseTimer());

		// The dialog opens again with an empty name, which it does not take.
		Click("ButtonCopy");
		Key(KeyCode.Return);
		Line("Copy profile");
		Key(KeyCode.Escape);
		string selected;
		Assert.Equal(new[] { "Bob", "Ada", "Bea" }, Stored(out selected));
		Assert.Equal("Bea", selected);
	}

	[Fact]
	public void J24_ClickingARowShowsItsProgressAndLoadSelectsItUntilTheManagerCloses()
	{
		Profiles.Initialize();
		Profiles.CreateProfile("Bob", true);
		Profiles.CompletedLevel(2, TimeSpan.FromSeconds(42));
		OpenManager("Ada");
		// The selected fresh profile shows no completed levels; the other shows one after its row
		// is clicked.
		Line("0/14\n6/60");

		Click("Bob");
		Line("1/14\n6/60");
		// Clicking a row only shows its progress; Load is what selects it.
		Assert.Equal("Ada", Profiles.SelectedProfile.Name);
		Click("ButtonLoad");
		Assert.Equal("Bob", Profiles.SelectedProfile.Name);
		// Delete is disabled for the loaded profile.
		Line("ButtonDeleteDisabled");

		Key(KeyCode.Escape);
		Assert.False(OnScreen("Profile Manager"));
		Line("SaveButton");
		string selected;
		Stored(out selected);
		Assert.Equal("Bob", selected);
	}

	[Fact]
	public void J25_DeleteAsksFirstAndOnlyYesRemovesTheProfile()
	{
		OpenManager("Ada", "Bob");
		Line("ButtonDeleteDisabled");
		Click("Bob");
		Click("ButtonDelete");
		Line("Are you sure you want to delete the profile named 'Bob'?");
		// The manager takes no input while the question is up, a double click included.
		Click("Ada");
		Click("Ada");
		Line("Are you sure you want to delete the profile named 'Bob'?");
		// The row's state, the text before the bracket, stays False, so the clicks made while the
		// question was up selected nothing.
		Assert.EndsWith("False", Engine.Screen[Line("Ada")].Split('[')[0].Trim());
		Key(KeyCode.Escape);
		Assert.True(Profiles.ProfileExists("Bob"));

		// The profile row is still chosen after the cancelled question, so Delete asks again, and
		// OK removes it.
		Click("ButtonDelete");
		Click("ButtonOK");
		Assert.False(OnScreen("Bob"));
		string selected;
		Assert.Equal(new[] { "Ada" }, Stored(out selected));
	}

	[Fact]
	public void J26_ARelease10FileIsReadAndAFileOfAnotherRevisionIsReplacedByAnEmptyOne()
	{
		byte[] oldRocket = { 61, 173, 145, 75, 230, 199, 102, 77, 149, 115, 225, 41, 197, 208, 215, 242 };
		byte[] newRocket = { 106, 50, 223, 29, 20, 142, 249, 73, 137, 58, 60, 145, 39, 48, 95, 37 };
		// Writes a revision 6 file by hand, in the layout the existing comment describes.
		using (var writer = new BinaryWriter(File.Create(ProfileFile)))
		{
			// Revision 6: no demo flag, times as minutes, seconds and hundredths.
			writer.Write(6);
			writer.Write(true);
			writer.Write("Old");
			writer.Write(1);
			writer.Write("Old");
			writer.Write(true);
			writer.Write(1);
			writer.Write(2);
			writer.Write(1);
			writer.Write(23);
			writer.Write(45);
			writer.Write(1);
			writer.Write(2);
			writer.Write(1);
			writer.Write("Standard:RocketLarge");
			writer.Write(1);
			writer.Write(oldRocket);
			writer.Write(0);
		}

		Profiles.Initialize();
		Assert.Equal("Old", Profiles.SelectedProfile.Name);
		Assert.True(Profiles.UseTimer());
		// The stored 1, 23 and 45 read back as 1 minute 23.45 seconds, that is 23 s and 450 ms.
		Assert.Equal(new TimeSpan(0, 0, 1, 23, 450), Profiles.GetBestTime(2));
		// The module is found under the id made from newRocket, not the bytes written, so reading
		// this revision changes the stored id.
		Assert.True(Profiles.HasCollectedModule("Standard:RocketLarge", new System.Guid(newRocket)));

		// A file that holds only revision 7 is discarded, and a new empty file with revision 8 is
		// written in its place.
		File.WriteAllBytes(ProfileFile, BitConverter.GetBytes(7));
		Profiles.EditorCleanup();
		Profiles.Initialize();
		Assert.Empty(Profiles.PlayerProfiles);
		Assert.Equal(8, BitConverter.ToInt32(File.ReadAllBytes(ProfileFile), 0));
		string selected;
		Assert.Empty(Stored(out selected));
	}

	[Fact]
	public void J27_LevelCodeRecordsTheBestTimeUnlocksAndPickupsInTheProfileFile()
	{
		Profiles.Initialize();
		Profiles.CreateProfile("Ada", true);
		System.Guid pickup = System.Guid.NewGuid();

		Profiles.CompletedLevel(3, TimeSpan.FromSeconds(90));
		// A slower second run does not replace the best time of 90 s.
		Profiles.CompletedLevel(3, TimeSpan.FromSeconds(100));
		Profiles.UnlockLevel(4);
		Profiles.PartsCollectedOnLevel(3, 2);
		Profiles.ModulePickedUp("Standard:ModuleY", pickup);
		Assert.Equal(1, Profiles.GetAvailableModules().Single(m => m.ShipModule.Blueprint.Name == "ModuleY").TotalAvailable);
		// Asking for the best time of a level not completed throws.
		Assert.Throws<ArgumentException>(() => Profiles.GetBestTime(4));

		string selected;
		Stored(out selected);
		Assert.Equal(TimeSpan.FromSeconds(90), Profiles.GetBestTime(3));
		Assert.True(Profiles.IsLevelCompleted(3));
		Assert.False(Profiles.IsLevelCompleted(4));
		Assert.True(Profiles.IsLevelUnlocked(4));
		Assert.Equal(2, Profiles.GetCollectedParts(3).CollectedParts);
		Assert.True(Profiles.HasCollectedModule("Standard:ModuleY", pickup));
		Assert.Equal(1, Profiles.GetAvailableModules().Single(m => m.ShipModule.Blueprint.Name == "ModuleY").TotalAvailable);
	}

	static int ModuleCount()
	{
		return Profiles.GetAvailableModules().Sum(m => m.TotalAvailable);
	}

	[Fact]
	public void J28_TheDemoTopsUpAFreshProfileWithFifteenPartsOnce()
	{
		Profiles.Initialize();
		Profiles.CreateProfile("Ada", true);
		// A fresh profile starts with 6 modules; the dispatcher adds 15, making 21.
		Assert.Equal(6, ModuleCount());

		new GameObject("Dispatcher").AddComponent<AutoPartDispatcher>();
		Engine.Step();
		Assert.Equal(21, ModuleCount());
		Assert.Equal(2, Profiles.GetAvailableModules().Single(m => m.ShipModule.Blueprint.Name == "ModuleV").TotalAvailable);

		// A second dispatcher adds nothing, and the total is still 21 after the file is read back.
		new GameObject("Dispatcher").AddComponent<AutoPartDispatcher>();
		Engine.Step();
		string selected;
		Stored(out selected);
		Assert.Equal(21, ModuleCount());
	}

	[Fact]
	public void J29_EditorToolsWriteTheProfileFileOutsidePlayAndRefuseInPlay()
	{
		Profiles.EditorInitialize();
		PlayerProfile ed = Profiles.EditorCreateProfile("Ed");
		Profiles.EditorCreateProfile("Flo");
		// Profiles made by the editor calls are not selected until EditorChangeDefaultProfile
		// picks one.
		Assert.Null(Profiles.SelectedProfile);
		Profiles.EditorChangeDefaultProfile(ed);
		string selected;
		Assert.Equal(new[] { "Ed", "Flo" }, Stored(out selected));
		Assert.Equal("Ed", selected);

		// Reset first, since the editor calls are refused once the engine has stepped.
		Engine.Reset();
		Profiles.EditorClearProfiles();
		Assert.Empty(Stored(out selected));

		// A single frame is enough for every editor call to refuse with InvalidOperationException.
		Engine.Step();
		Assert.Throws<InvalidOperationException>(() => Profiles.EditorCreateProfile("Gus"));
		Assert.Throws<InvalidOperationException>(() => Profiles.EditorClearProfiles());
		Assert.Throws<InvalidOperationException>(() => Profiles.EditorCleanup());
	}
}
