// Part of the stand-in for the Unity engine: Event (the current GUI event, built once per frame by GUI.BeginFrame) and EventType.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8,
		layout = 8
	}

	public sealed class Event
	{
		public static Event current { get; set; }

		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public Vector2 mousePosition { get; set; }
	}
}
