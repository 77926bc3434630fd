/*
 * Connects the game to Steam through a native leaderboard wrapper and a persistent service that
 * initializes the Steam API once, pumps its callbacks each frame and polls the selected profile to
 * grant achievements and post level times. Awake either destroys the object (in demo builds, with
 * Steam off, on failed init, or when a service is already running) or keeps it across scenes,
 * creates the achievement handle and fetches one leaderboard per level. All later work runs in
 * static methods over static state, driven by one coroutine that loops every few seconds. Steam
 * level index i maps to profile level i + 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using ManagedSteam;

namespace ManagedSteam
{
	/// <summary>
	/// Owns one native leaderboard handle; Dispose releases it, or the finalizer does later.
	/// </summary>
	public sealed class SteamLeaderboard : IDisposable
	{
		[DllImport("steamwrap")]
		public static extern IntPtr SteamWrap_Leaderboards_Create();

		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Leaderboards_FindLeaderboard(IntPtr leaderboard, string leaderboardName); 

		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Leaderboards_UploadScore(IntPtr leaderboard, int score);

		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Leaderboards_Destroy(IntPtr leaderboard);
	
		private IntPtr leaderboard =  IntPtr.Zero;
		private bool disposed;
		public readonly string Name;

		
		/// <summary>
		/// Creates the native handle, then points it at the board with this name.
		/// </summary>
		private SteamLeaderboard(string name)
		{
			Name = name;
			leaderboard = SteamWrap_Leaderboards_Create();
			SteamWrap_Leaderboards_FindLeaderboard(leaderboard, name);

		}

		~SteamLeaderboard()
		{
			Dispose(false);
		}

		public void SubmitScore(int score)
		{
			SteamWrap_Leaderboards_UploadScore(leaderboard, score);
			
		}

		/// <summary>
		/// Each call creates a new native handle; the service caches them in Leaderboards.
		/// </summary>
		public static SteamLeaderboard Fetch(string leaderboard)
		{
			return new SteamLeaderboard(leaderboard);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag lets the native destroy run only once, whether Dispose, the finalizer
		/// or both are reached.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed) {
				if (disposing) {
					
				}
				SteamWrap_Leaderboards_Destroy(leaderboard);
				leaderboard = IntPtr.Zero;

				disposed = true;

			}
		}
	}
}

/// <summary>
/// Service class. Provides wrapper for original <see cref="ManagedSteam.SteamAPI"/> and <see cref="ManagedSteam.SteamAchievements"/> functionality. 
/// As a substitute for Steam callback functions, it uses Unity's "Update" method. It handles also achievements updates, and steam features initialization. 
/// Used as <seealso cref="UnityEngine.AddComponentMenu"/> script, performs in asynchronous way, keep it safe to use in game.
/// </summary>
[AddComponentMenu("Steam/Steam Service")]
public class SteamService : MonoBehaviour 
{
	// remote table references; should be configured together with prefab
	public TimeTable TimeTable;
	/// <summary>
	/// Awake copies this into a static field, because the static update methods cannot read
	/// instance fields.
	/// </summary>
	public PartTable PartTable;

	private static SteamAchievements Achievements;
	/// <summary>
	/// This is shared by all instances, so only the first successful initialization keeps running.
	/// </summary>
	private static bool initialized;


	public static TimeTable timeTable;
	public static PartTable partTable;

	private static Dictionary<string, SteamLeaderboard> Leaderboards = new Dictionary<string, SteamLeaderboard>();
	/// <summary>
	/// Holds the best time in milliseconds submitted per board during this run; it lives only in
	/// memory, so after a restart the first poll resubmits every completed level.
	/// </summary>
	private static Dictionary<string, int> LeaderboardTimes = new Dictionary<string, int>();
	/// <summary>
	/// SafeSetAchievement sets this, and the coroutine clears it when it calls StoreStats.
	/// </summary>
	private static bool sendStats = false;


	[DllImport("steam_api")]
	public static extern void SteamAPI_RunCallbacks();
	
	public void Awake()
	{
		
		// These run before any check, so even an instance that destroys itself replaces the static
		// tables.
		partTable = PartTable;
		timeTable = TimeTable;

		if (Demo.IsDemo || CloudFile.UsingSteam == false)
		{
			Leaderboards = null;
			Achievements = null;
			LeaderboardTimes = null;
			Destroy(gameObject);
		} else 
			if (!initialized)
			{
				bool ok = SteamAPI.Initialize();
				if (!ok)
				{
					EDebug.LogWarning(this, "SteamService can't initialize SteamAPI. Is steam running?");
					
					// Clearing the flag makes Update and every static update method skip Steam
					// from now on.
					CloudFile.UsingSteam = false;
					Leaderboards = null;
					Achievements = null;
					Destroy(gameObject);
				} else
				{
					DontDestroyOnLoad(gameObject); 

					Achievements = new SteamAchievements();
					
					// Keys are zero-padded, so index 3 gives TIME_LEVEL_03.
					for (int i = 0; i < Profiles.TotalLevelCount; ++i)
					{
						string leaderboardKey = string.Format("TIME_LEVEL_{0:00}", i);
						Leaderboards[leaderboardKey] = SteamLeaderboard.Fetch(leaderboardKey);
					}
					
					initialized = true;
					StartCoroutine(UpdateSteamAchievements()); // start coroutine only once..
				}
			} else
			{
				// A later copy, for example one in a newly loaded scene, removes itself so
				// callbacks and the coroutine are not duplicated.
				Destroy(gameObject);
			}
	}

	public void Update()
	{
		if (CloudFile.UsingSteam && !Demo.IsDemo)
		{
			// Steam delivers callback results only when this runs, so it is needed every frame.
			SteamAPI_RunCallbacks();
		}

	}

	IEnumerator UpdateSteamAchievements()
	{
		// The loop ends for good when Steam is turned off or play stops, because only the first
		// initialization starts it.
		while (Application.isPlaying && !Demo.IsDemo && CloudFile.UsingSteam)
		{
			
			// Per-level achievements are set before the trophies that check them, and all trophies
			// before ALL_ACHIEVEMENTS.
			UpdateLeaderboardTables();

			UpdatePartsAchievement();
			UpdateAllPartTypesAchievement();
			UpdatePartsTrophyAchievement();

			UpdateSilverGoldAchievements();
			UpdateSilverTrophyAchievement();
			UpdateGoldTrophyAchievement();

			UpdateCompletedLevelAchievement();

			UpdateCompletedGame();
			UpdateAllAchievements();
			yield return new WaitForSeconds(2); // can't update so frequently, I think

			// Stats are stored at most once per pass, and only after something new was set.
			if (sendStats)
			{
				sendStats = false;
				Achievements.StoreStats(); // remind to save changes (Steam likes to know about his achievements EVERY time.. this kind of hack is neccesary)
			}
				yield return new WaitForSeconds(1);
			
		}
	}
	
	static void UpdateSilverGoldAchievements()
	{
		PlayerProfile profile = Profiles.SelectedProfile;

		if (profile == null || !CloudFile.UsingSteam) return;

		// With i = 0 this reads profile level 2.
		for (int i = 0; i < Profiles.TotalLevelCount; ++i)
		{
			if (!profile.IsLevelCompleted(i + 2)) continue;
			TimeSpan time = profile.GetCompletionTime(i + 2);
			UpdateSilverGoldAchievements(i, time);
		}

	}

	static void UpdateLeaderboardTables()
	{
		PlayerProfile profile = Profiles.SelectedProfile;
		
		if (profile == null || !CloudFile.UsingSteam) return;

		for (int i = 0; i < Profiles.TotalLevelCount; ++i)
		{
			if (!profile.IsLevelCompleted(i + 2)) continue;
			TimeSpan time = profile.GetCompletionTime(i + 2);
			UpdateLeaderboards(i, time);
		}
	}

	static void UpdatePartsAchievement()
	{
		PlayerProfile profile = Profiles.SelectedProfile;
		
		if (profile == null || !CloudFile.UsingSteam) return;

		for (int i = 0; i < Profiles.TotalLevelCount; ++i)
		{
			// Example: if PartsInLevel[4] = 5 and five parts are collected, PARTS_LEVEL_04
			// unlocks.
			if (profile.GetCollectedParts(i+2).CollectedParts == partTable.PartsInLevel[i] && partTable.PartsInLevel[i] != 0) // 0 for tutorial
			{
				var key = string.Format("PARTS_LEVEL_{0:00}", i);
				SafeSetAchievement(key);
			}
		}
		

	}

	static void UpdateSilverTrophyAchievement()
	{
		if (CloudFile.UsingSteam == false) return;
		// Returns at the first level whose silver achievement is still locked.
		if (Achievements.IsAchievementUnlocked("SILVER_TROPHY")) return;
		for (int i = 0; i < Profiles.TotalLevelCount; ++i){
			string key = string.Format("SILVER_LEVEL_{0:00}", i);
			if (!Achievements.IsAchievementUnlocked(key)) return;
		}

		SafeSetAchievement("SILVER_TROPHY");
		
	}

	static void UpdateGoldTrophyAchievement()
	{
		if (CloudFile.UsingSteam == false) return;
		if (Achievements.IsAchievementUnlocked("GOLD_TROPHY")) return;
		for (int i = 0; i < Profiles.TotalLevelCount; ++i){
			string key = string.Format("GOLD_LEVEL_{0:00}", i);
			if (!Achievements.IsAchievementUnlocked(key)) return;
		}
		
		SafeSetAchievement("GOLD_TROPHY");
		
	}

	static void UpdatePartsTrophyAchievement()
	{
		if (CloudFile.UsingSteam == false) return;
		if (Achievements.IsAchievementUnlocked("PARTS_TROPHY")) return;
		// Only PARTS_LEVEL_02 through PARTS_LEVEL_12 are required.
		for (int i = 2; i < 13; ++i){
			string key = string.Format("PARTS_LEVEL_{0:00}", i);
			if (!Achievements.IsAchievementUnlocked(key)) return;
		}
		
		SafeSetAchievement("PARTS_TROPHY");
		
	}

	static void UpdateAllPartTypesAchievement()
	{
		if (CloudFile.UsingSteam == false) return;
		if (Achievements.IsAchievementUnlocked("PARTS_ALL_TYPES")) return;
		PlayerProfile profile = Profiles.SelectedProfile;
		if (profile == null) return;

		List<PlayerProfile.ModuleData> playerSupplies = profile.GetAcquiredModules();
		// Each module name needs an acquired entry with a positive Count, and the first missing
		// name stops the check; an empty ModuleNames list grants the achievement at once.
		foreach(string module in Profiles.ModuleNames){
			bool exists = false;
			foreach(PlayerProfile.ModuleData mData in playerSupplies){
				if (mData.Count <= 0) continue;
				if (mData.Name == module) {
					exists = true;
					break;
				}
			}
			if (!exists) return;
		}
		
		SafeSetAchievement("PARTS_ALL_TYPES");
	}
	
	static void UpdateSilverGoldAchievements(int adjustedLevel, TimeSpan time)
	{
		if (CloudFile.UsingSteam == false) return;
		
		TimeSpan silverTime = timeTable.Silver[adjustedLevel].ToTimeSpan();
		TimeSpan goldTime = timeTable.Gold[adjustedLevel].ToTimeSpan();
		
		// Silver and gold are tested separately: with silver at 2:00 and gold at 1:30, a time of
		// 1:45 unlocks only the silver achievement.
		if (time <= silverTime){
			string key = String.Format("SILVER_LEVEL_{0:00}", adjustedLevel);
			SafeSetAchievement(key);
		}
		if (time <= goldTime){
			string key = String.Format("GOLD_LEVEL_{0:00}", adjustedLevel);
			SafeSetAchievement(key);
		}
	}
	
	static void SafeSetAchievement(string achId)
	{
		// Skipping ids that are already unlocked keeps sendStats false on passes that change
		// nothing.
		if (!Achievements.IsAchievementUnlocked(achId)) {
			sendStats = true;
			Achievements.SetAchievement(achId);
		}
	}
	
	internal static void UpdateLeaderboards(int adjustedLevel, TimeSpan time)
	{

		// These early returns also keep the method away from the dictionaries that Awake sets to
		// null.
		if (Demo.IsDemo) { return; }
		if (CloudFile.UsingSteam == false) return;


		string leaderboardKey = string.Format("TIME_LEVEL_{0:00}", adjustedLevel);
		// Indexes with no fetched board are ignored.
		if (Leaderboards.ContainsKey(leaderboardKey))
		{
			// The time is truncated to whole milliseconds, so 83.4567 s becomes 83456.
			int timeInMilliseconds = (int) time.TotalMilliseconds; 

			if (LeaderboardTimes.ContainsKey(leaderboardKey))
			{
				// Lower is better, so equal or slower times are not submitted.
				if (timeInMilliseconds < LeaderboardTimes[leaderboardKey])
				{
					LeaderboardTimes[leaderboardKey] = timeInMilliseconds;
					Leaderboards[leaderboardKey].SubmitScore(timeInMilliseconds);
				}
								
			} else
			{
				LeaderboardTimes[leaderboardKey] = timeInMilliseconds;
				Leaderboards[leaderboardKey].SubmitScore(timeInMilliseconds);
			}
		}

		
	}

	
	static void UpdateCompletedGame()
	{
		PlayerProfile profile = Profiles.SelectedProfile;
		
		if (CloudFile.UsingSteam && profile != null && profile.IsLevelCompleted(15)) {
			SafeSetAchievement("COMPLETED_GAME");
		}
	}
		
    static void UpdateAllAchievements()
	{
		if (CloudFile.UsingSteam == false) return;

		if (Achievements.IsAchievementUnlocked("ALL_ACHIEVEMENTS")) return;
		if (!Achievements.IsAchievementUnlocked("SILVER_TROPHY")) return;
		if (!Achievements.IsAchievementUnlocked("GOLD_TROPHY")) return;
		if (!Achievements.IsAchievementUnlocked("PARTS_TROPHY")) return;
		if (!Achievements.IsAchievementUnlocked("PARTS_ALL_TYPES")) return;
		if (!Achievements.IsAchievementUnlocked("COMPLETED_GAME")) return;

		SafeSetAchievement("ALL_ACHIEVEMENTS");
	}
	
	static void UpdateCompletedLevelAchievement()
	{
		PlayerProfile profile = Profiles.SelectedProfile;
	
		if (profile == null || !CloudFile.UsingSteam) return;
		
		// The count is fixed at 13 levels, not TotalLevelCount.
		for (int i = 0; i < 13; i++){
			if (profile.IsLevelCompleted(i+2)) {
				string key = string.Format("COMPLETED_LEVEL_{0:00}", i);
				SafeSetAchievement(key);
			}
		}
		
	}

	/// <summary>
	/// Clears every per-level and aggregate achievement and stores the change at once; on its next
	/// pass the coroutine grants again whatever the selected profile still qualifies for.
	/// </summary>
	public static void ClearAchievements()
	{
		if (!CloudFile.UsingSteam) return;
		for (int i = 0; i < Profiles.TotalLevelCount; ++i)
		{
			Achievements.ClearAchievement(string.Format("SILVER_LEVEL_{0:00}", i));
			Achievements.ClearAchievement(string.Format("GOLD_LEVEL_{0:00}", i));
			Achievements.ClearAchievement(string.Format("PARTS_LEVEL_{0:00}", i));
			Achievements.ClearAchievement(string.Format("COMPLETED_LEVEL_{0:00}", i));
		}
		Achievements.ClearAchievement("SILVER_TROPHY");
		Achievements.ClearAchievement("GOLD_TROPHY");
		Achievements.ClearAchievement("PARTS_TROPHY");
		Achievements.ClearAchievement("PARTS_ALL_TYPES");
		Achievements.ClearAchievement("COMPLETED_GAME");
		Achievements.ClearAchievement("ALL_ACHIEVEMENTS");

		Achievements.StoreStats();
	}
}
