// Part of the stand-in for the Unity engine: Time, advanced by Engine.Step (a fixed 0.02 s frame).
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double timeValue;
		internal static double realtimeValue;

		public static float time { get { return (float)timeValue; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : 0.02f * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)realtimeValue; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void ResetState()
		{
			timeValue = 0;
			realtimeValue = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
