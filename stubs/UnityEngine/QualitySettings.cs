// Part of the stand-in for the Unity engine: QualitySettings with Unity 4's six levels.
namespace UnityEngine
{
	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5,
	}

	public sealed class QualitySettings
	{
		static int level = (int)QualityLevel.Good;

		internal static void ResetState() { level = (int)QualityLevel.Good; }

		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// Only stores the clamped level; Unity also applies that level's rendering settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, 5); }

		public static QualityLevel currentLevel
		{
			get { return (QualityLevel)level; }
			set { SetQualityLevel((int)value); }
		}
	}
}
