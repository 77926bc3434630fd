// Part of the stand-in for the Unity engine: Application (a macOS player; levels come from Engine's scene table).
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which reports the running platform, this stub always claims a macOS player
	/// that is not the editor.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7 }

	public sealed class Application
	{
		internal static int loadedLevelValue;
		internal static string loadedLevelNameValue = "";

		public static bool isPlaying { get { return Engine.playing; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXPlayer; } }
		public static int loadedLevel { get { return loadedLevelValue; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
	}
}
