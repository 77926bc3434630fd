/*
 * Declares entry points in the native steam_api library. It exposes them through a few public
 * members: Initialize, the RemoteStorage pointer and a SteamCloud factory. The interface accessors
 * return raw native pointers, which other wrappers pass back into native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedSteam
{
    public static class SteamAPI
    {
		#region Steam API

        /// <summary>
        /// MarshalAs I1 reads the native return value as a one-byte bool rather than the default
        /// four-byte Win32 BOOL.
        /// </summary>
        [DllImport("steam_api")]
		[return: MarshalAs(UnmanagedType.I1)]
		internal static extern bool SteamAPI_Init();

        [DllImport("steam_api")]
		internal static extern void SteamAPI_Shutdown();

        [DllImport("steam_api")]
		[return: MarshalAs(UnmanagedType.I1)]
		internal static extern bool SteamAPI_IsSteamRunning();

        [DllImport("steam_api")]
		[return: MarshalAs(UnmanagedType.I1)]
		internal static extern bool SteamAPI_RestartApp(uint ownAppID);

        [DllImport("steam_api")]
		internal static extern void SteamAPI_WriteMiniDump(uint structuredExceptionCode, byte[] exceptionInfo, uint buildID);

        [DllImport("steam_api")]
		internal static extern void SteamAPI_SetMiniDumpComment(string message);
		
		#endregion

        #region ISteam* access

        /// <summary>
        /// Each accessor returns an unmanaged interface pointer that is not owned or freed by
        /// managed code.
        /// </summary>
        [DllImport("steam_api")]
		internal static extern IntPtr SteamClient();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamUser();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamFriends();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamUtils();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamMatchmaking();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamUserStats();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamApps();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamNetworking();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamMatchmakingServers();

        [DllImport("steam_api")]
		internal static extern IntPtr SteamRemoteStorage();

        #endregion

        /// <summary>
        /// Returns the init result directly. A false result is only reported back to the caller and
        /// is not acted on here.
        /// </summary>
        public static bool Initialize()
        {
            return SteamAPI_Init();
        }

        /// <summary>
        /// Gets the ISteamRemoteStorage interface.
        /// </summary>
        /// <value>The ISteamRemoteStorage interface.</value>
        public static IntPtr RemoteStorage
        {
            // Queries the native accessor on every read instead of caching the pointer.
            get
            {
                return SteamRemoteStorage();
            }
        }

        /// <summary>
        /// Every call returns a new SteamCloud. Each SteamCloud looks up the storage pointer again
        /// on every operation, so instances hold no state.
        /// </summary>
        public static SteamCloud GetCloud()
        {
            return new SteamCloud();
        }
    }
}
