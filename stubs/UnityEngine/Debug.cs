// Part of the stand-in for the Unity engine: Debug (log lines go to standard output; drawing does nothing).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		/// <summary>
		/// Always false here; Unity gives true in the Editor and development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		/// <summary>
		/// No-op here; Unity pauses the Editor.
		/// </summary>
		public static void Break() { }
		public static void DebugBreak() { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
