/*
 * Wraps a native achievements handle from steamwrap. The constructor creates the handle and
 * requests stats. Unlock, clear and query calls pass that handle to native code, and StoreStats
 * pushes changes. Dispose or the finalizer destroys the handle once.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedSteam
{
	public sealed class SteamAchievements : IDisposable
	{
		#region Private wrapper functions.
		
		[DllImport("steamwrap")]
		public static extern IntPtr SteamWrap_Achievements_Create();
		
		/// <summary>
		/// EntryPoint binds these C# names to native exports whose spelling differs from them.
		/// </summary>
		[DllImport("steamwrap", EntryPoint = "SteamWrap_Achievements_Destory")]
		public static extern void SteamWrap_Achievements_Destroy(IntPtr achievements);
		
		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Achievements_RequestStats(IntPtr achievements);
		
		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Achievements_StoreStats(IntPtr achievements);
		
		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Achievements_SetAchievement(IntPtr achievements,
		                                                                       [MarshalAs(UnmanagedType.LPStr)] string achievementId);

		[DllImport("steamwrap")]
		public static extern bool SteamWrap_Achievements_ClearAchievement(IntPtr achievements,
		                                                                       [MarshalAs(UnmanagedType.LPStr)] string achievementId);

		[DllImport("steamwrap", EntryPoint = "SteamWrap_Achievements_IsAcievementUnlocked")]
		public static extern bool SteamWrap_Achievements_IsAchievementUnlocked(IntPtr achievements,
		                                                                             [MarshalAs(UnmanagedType.LPStr)] string achievementId);
		#endregion
		
		/// <summary>
		/// The native handle is owned by this object. It is zero before creation and again after
		/// Dispose.
		/// </summary>
		private IntPtr achievements = IntPtr.Zero;
		private bool disposed;
		
		public SteamAchievements()
		{
			this.achievements = SteamWrap_Achievements_Create();
			// Stats are requested as soon as the handle exists, before any query or change can be
			// made through this object.
			SteamWrap_Achievements_RequestStats(achievements);
		}
		
		public bool IsAchievementUnlocked(string achievementId)
		{
			return SteamWrap_Achievements_IsAchievementUnlocked(achievements, achievementId);
		}
		
		public bool SetAchievement(string achievementId)
		{
			return SteamWrap_Achievements_SetAchievement(achievements, achievementId);
		}
		
		public bool ClearAchievement(string achievementId)
		{
			return SteamWrap_Achievements_ClearAchievement(achievements, achievementId);
		}
		
		/// <summary>
		/// Changes made through SetAchievement or ClearAchievement are pushed by this separate
		/// call.
		/// </summary>
		public bool StoreStats()
		{
			return SteamWrap_Achievements_StoreStats(achievements);
		}
		
		~SteamAchievements()
		{
			// The finalizer path releases the native handle when Dispose was never called.
			Dispose(false);
		}
		
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer is suppressed, because the handle is already
			// released.
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// The disposed flag turns a second Dispose into a no-op. After disposal, the methods
			// pass IntPtr.Zero to native code.
			if (!this.disposed)
			{
				if (disposing)
				{
				}
				
				SteamWrap_Achievements_Destroy(achievements);
				achievements = IntPtr.Zero;
				
				disposed = true;
			}
		}
	}
}
