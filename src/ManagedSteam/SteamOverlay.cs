/*
 * Static bindings to the native steamwrap library that open the Steam overlay at a named dialog, a
 * web page or an app's store page, and that query whether the overlay is enabled and the user's
 * Steam ID.
 */
using System.Runtime.InteropServices;


namespace ManagedSteam
{
	public static class SteamOverlay
	{
        /// <summary>
        /// Dialog names to pass to ToDialog.
        /// </summary>
        public const string DialogFriends = "Friends";
        public const string DialogCommunity = "Community";
        public const string DialogPlayers = "Players";
        public const string DialogSettings = "Settings";
        public const string DialogOfficialGameGroup = "OfficialGameGroup";
        public const string DialogAchievements = "Achievements";

        [DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_ActivateGameOverlay")]
        public static extern void ToDialog(string dialog);

        [DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_ActivateGameOverlayToWebPage")]
        public static extern void ToURL(string url);

        [DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_ActivateGameOverlayToStore")]
        public static extern void ToStore(int appId);
        
        /// <summary>
        /// With default P/Invoke marshalling, the native result is read as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_IsOverlayEnabled")]
        public static extern bool IsEnabled();

        [DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_GetSteamID")]
        public static extern ulong GetSteamID();
    }
}
