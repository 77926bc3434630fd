/*
 * Tests for the intro movie, the Steam service, cloud files and save folders in the demo. Movie
 * builds a quad that plays a 1280×720 movie texture with its own audio, camera and settings, set
 * to load scene 2 when done. The Steam and cloud tests expect no Steam path to be used, and files
 * to land on disk under the user's HOME.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SteamAndMovieTests
{
	public SteamAndMovieTests()
	{
		Engine.Reset();
	}

	static MoviePlayer Movie(float seconds)
	{
		var quad = new GameObject("Quad");
		quad.AddComponent<MeshRenderer>().material.mainTexture = new MovieTexture { duration = seconds, width = 1280, height = 720 };
		var player = quad.AddComponent<MoviePlayer>();
		player.AudioSource = quad.AddComponent<AudioSource>();
		player.MainCamera = new GameObject("Camera").AddComponent<Camera>();
		player.Settings = ScriptableObject.CreateInstance<RenderSettingsConfig>();
		player.LevelToLoad = 2;
		// Scene 2 is registered so that LevelToLoad has something to load.
		Engine.AddScene(2, "Level1", () => new GameObject("Level1"));
		return player;
	}

	[Fact]
	public void J67_IntroMovieLetterboxesAndASkipKeyLoadsTheFirstLevel()
	{
		var player = Movie(100);
		Sound.MusicVolume = 0.5f;
		Engine.Step(5);
		// The movie's audio plays at the music volume.
		Assert.Equal(0.5f, player.AudioSource.volume);
		AspectRatio aspect = GarlavexWidgetManager.AspectRatio;
		// Each expected size is half the height that a 1280-wide frame has at that aspect: 1280 ÷
		// 16/9 ÷ 2 = 360, 1280 ÷ 16/10 ÷ 2 = 400, and otherwise 1280 × 3/4 ÷ 2 = 480.
		Assert.Equal(aspect == AspectRatio.A16_9 ? 360 : aspect == AspectRatio.A16_10 ? 400 : 480, player.MainCamera.orthographicSize, 2);
		Assert.NotEqual(2, Application.loadedLevel);

		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);
		Assert.Equal(2, Application.loadedLevel);
		// MusicVolume is static, so it is put back for later tests.
		Sound.MusicVolume = 1;
	}

	[Fact]
	public void J67_TheLevelLoadsByItselfWhenTheMovieEnds()
	{
		// Without intro text, the 0.5 movie ends between frames 20 and 30 and loads level 2 with
		// no key pressed.
		Movie(0.5f).ShowIntroText = false;
		Engine.Step(20);
		Assert.NotEqual(2, Application.loadedLevel);
		Engine.Step(10);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void J68_InTheDemoSteamServiceKeepsItsTablesAndRemovesItself()
	{
		var times = ScriptableObject.CreateInstance<TimeTable>();
		var parts = ScriptableObject.CreateInstance<PartTable>();
		var go = new GameObject("Steam");
		// The object is inactive while the tables are assigned, so the service finds them when it
		// wakes on activation.
		go.active = false;
		var service = go.AddComponent<SteamService>();
		service.TimeTable = times;
		service.PartTable = parts;
		go.active = true;
		Engine.Step(3);

		// The service has destroyed itself, but the static tables still hold the assigned assets.
		Assert.True(service == null);
		Assert.Same(times, SteamService.timeTable);
		Assert.Same(parts, SteamService.partTable);
		Assert.False(CloudFile.UsingSteam);
	}

	[Fact]
	public void J69_ClearAchievementsMakesNoSteamCallInTheDemo()
	{
		new GameObject("Steam").AddComponent<SteamService>();
		Engine.Step();

		// The test passes as long as this call returns without throwing.
		SteamService.ClearAchievements();
	}

	[Fact]
	public void J70_CloudFilesStayOnDiskAndNeverReachTheSteamWrapperInTheDemo()
	{
		string file = Path.Combine(TestSupport.NewHome(), "cloud.data");
		CloudFile.Initialize();
		Assert.False(CloudFile.UsingSteam);

		CloudFile.WriteToFile(file, new byte[] { 1, 2, 3 });
		Assert.True(CloudFile.FileExists(file));
		Assert.Equal(new byte[] { 1, 2, 3 }, CloudFile.ReadFromFile(file));
		// The bytes were written to the real file at that path.
		Assert.True(File.Exists(file));
	}

	[Fact]
	public void J71_SaveFoldersAreCreatedUnderTheUsersHome()
	{
		// A new HOME is set first, so both paths resolve under it and their folders are created
		// there.
		string home = TestSupport.NewHome();

		Assert.StartsWith(home, FilePath.ProfilePath);
		Assert.EndsWith("/Library/Application Support/Bob Came In Pieces/", FilePath.ProfilePath);
		Assert.StartsWith(home, FilePath.UserCreatedContentPath);
		Assert.EndsWith("/Documents/Bob Came In Pieces/", FilePath.UserCreatedContentPath);
		Assert.True(Directory.Exists(FilePath.ProfilePath));
		Assert.True(Directory.Exists(FilePath.UserCreatedContentPath));
	}
}
