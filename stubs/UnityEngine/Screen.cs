// Part of the stand-in for the Unity engine: Screen, a fixed display with a list of resolutions.
namespace UnityEngine
{
	public sealed class Screen
	{
		/// <summary>
		/// A fixed list here; Unity reports the display's own modes.
		/// </summary>
		static readonly int[,] modes = { { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1600, 900 }, { 1920, 1080 } };
		static Resolution current;

		static Screen() { ResetState(); }

		internal static void ResetState()
		{
			current = new Resolution { width = 1280, height = 720, refreshRate = 60 };
			fullScreen = false;
			showCursor = true;
		}

		public static int width { get { return current.width; } }
		public static int height { get { return current.height; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static Resolution currentResolution { get { return current; } }

		public static Resolution[] resolutions
		{
			get
			{
				Resolution[] list = new Resolution[modes.GetLength(0)];
				for (int i = 0; i < list.Length; i++)
					list[i] = new Resolution { width = modes[i, 0], height = modes[i, 1], refreshRate = 60 };
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// Only stored here; Unity changes the real display mode.
			current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : 60 };
			fullScreen = fullscreen;
		}
	}
}
