// Part of the stand-in for the Unity engine: GUI (immediate-mode controls recorded as numbered lines) and Engine's GUI part.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		internal sealed class Pending { public string kind; public bool click; public string text; public float value; }

		static List<string> lines = new List<string>();
		static List<string> kinds = new List<string>(), texts = new List<string>();
		internal static string[] lastLines = new string[0], lastKinds = new string[0], lastTexts = new string[0];
		internal static readonly Dictionary<int, Pending> pending = new Dictionary<int, Pending>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static GUISkin s_Skin, s_DefaultSkin;
		static string nextControlName, focusedControl;
		internal static float layoutY;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
				{
					if (s_DefaultSkin == null) { s_DefaultSkin = ScriptableObject.CreateInstance<GUISkin>(); s_DefaultSkin.name = "GameSkin"; }
					s_Skin = s_DefaultSkin;
				}
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		internal static Vector2 offset { get { return offsets.Count > 0 ? offsets.Peek() : Vector2.zero; } }

		internal static void BeginFrame()
		{
			lines = new List<string>(); kinds = new List<string>(); texts = new List<string>();
			offsets.Clear();
			matrix = Matrix4x4.identity;
			color = backgroundColor = contentColor = Color.white;
			enabled = true; changed = false; depth = 0; s_Skin = null; tooltip = "";
			nextControlName = null; layoutY = 0;
			Event.current = new Event
			{
				type = Input.KeyDownThisFrame != KeyCode.None ? EventType.KeyDown : EventType.Repaint,
				keyCode = Input.KeyDownThisFrame,
				mousePosition = MouseGUI()
			};
		}

		internal static void EndFrame()
		{
			lastLines = lines.ToArray(); lastKinds = kinds.ToArray(); lastTexts = texts.ToArray();
			pending.Clear();
			offsets.Clear();
		}

		internal static void ResetState()
		{
			lines = new List<string>(); kinds = new List<string>(); texts = new List<string>();
			lastLines = new string[0]; lastKinds = new string[0]; lastTexts = new string[0];
			pending.Clear(); offsets.Clear();
			matrix = Matrix4x4.identity;
			color = backgroundColor = contentColor = Color.white;
			enabled = true; changed = false; depth = 0; tooltip = "";
			s_Skin = s_DefaultSkin = null;
			nextControlName = focusedControl = null; layoutY = 0;
			GUIUtility.hotControl = GUIUtility.keyboardControl = 0;
			Event.current = null;
		}

		static Vector2 MouseGUI()
		{
			Vector3 m = Input.mousePosition;
			return new Vector2(m.x, UnityEngine.Screen.height - m.y);
		}

		// Screen pixels of a rect given in the current group, scroll view or window.
		static Rect ToScreen(Rect r)
		{
			Vector2 o = offset;
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax + o.x, r.yMax + o.y, 0));
			return Rect.MinMaxRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Max(a.x, b.x), Math.Max(a.y, b.y));
		}

		// The queued click/typing/slide for the control about to be recorded as `line`, if its kind matches.
		static Pending Take(int line, string kind)
		{
			Pending p;
			if (!pending.TryGetValue(line, out p) || p.kind != kind) return null;
			pending.Remove(line);
			return enabled ? p : null;
		}

		static string Record(string kind, Rect position, GUIContent content, GUIStyle style, string value)
		{
			string text = TextOf(content, style);
			Rect r = ToScreen(position);
			if (content != null && !string.IsNullOrEmpty(content.tooltip) && r.Contains(MouseGUI())) tooltip = content.tooltip;
			lines.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1} \"{2}\" {3} [{4},{5},{6},{7}]", lines.Count, kind, text, value,
				Round(r.x), Round(r.y), Round(r.width), Round(r.height)));
			kinds.Add(kind); texts.Add(text);
			string name = nextControlName;
			nextControlName = null;
			return name;
		}

		static string TextOf(GUIContent content, GUIStyle style)
		{
			if (content != null && !string.IsNullOrEmpty(content.text)) return content.text;
			if (content != null && content.image != null) return content.image.name;
			return style != null ? style.name : "";
		}

		static int Round(float v) { return (int)Math.Round(v, MidpointRounding.AwayFromZero); }
		static string Str(float v) { return v.ToString(CultureInfo.InvariantCulture); }
		static GUIContent Content(string text) { return new GUIContent(text); }
		static GUIContent Content(Texture image) { return new GUIContent(image); }

		public static void Label(Rect position, string text) { Label(position, Content(text), skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, Content(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, Content(image), style); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content, style, ""); }

		public static void Box(Rect position, string text) { Box(position, Content(text), skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, Content(text), style); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("Box", position, content, style, ""); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		/// <summary>
		/// The scaleMode argument is ignored, whereas Unity uses it to fit the texture into the
		/// rect; here only a line is recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("DrawTexture", position, Content(image), null, ""); }

		public static bool Button(Rect position, string text) { return Button(position, Content(text), skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, Content(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, Content(image), style); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Pressed("Button", position, content, style); }

		public static bool RepeatButton(Rect position, GUIContent content) { return RepeatButton(position, content, skin.button); }
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return Pressed("RepeatButton", position, content, style); }

		/// <summary>
		/// Unlike Unity, which returns true when the mouse is released over the button, a button
		/// here returns true only in a frame where Engine.Click queued a click for its line of the
		/// previous screen. RepeatButton likewise gives true for just that one frame, not for every
		/// frame it is held.
		/// </summary>
		static bool Pressed(string kind, Rect position, GUIContent content, GUIStyle style)
		{
			Pending p = Take(lines.Count, kind);
			Record(kind, position, content, style, "");
			if (p != null && p.click) changed = true;
			return p != null && p.click;
		}

		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Pending p = Take(lines.Count, "Toggle");
			bool result = p != null && p.click ? !value : value;
			if (result != value) changed = true;
			Record("Toggle", position, content, style, result.ToString());
			return result;
		}

		public static int Toolbar(Rect position, int selected, GUIContent[] contents) { return Toolbar(position, selected, contents, skin.button); }
		public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style)
		{
			int result = selected, first = lines.Count;
			for (int i = 0; i < contents.Length; i++)
			{
				Pending p = Take(first + i, "ToolbarItem");
				if (p != null && p.click) result = i;
			}
			if (result != selected) changed = true;
			float w = contents.Length > 0 ? position.width / contents.Length : 0;
			for (int i = 0; i < contents.Length; i++)
				Record("ToolbarItem", new Rect(position.x + i * w, position.y, w, position.height), contents[i], style, (i == result).ToString());
			return result;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return Slider("HorizontalSlider", position, value, 0, leftValue, rightValue, slider); }
		/// <summary>
		/// The thumb style and id are ignored here, unlike Unity, which draws the thumb with its
		/// style and uses id as the control's id.
		/// </summary>
		public static float Slider(Rect position, float value, float size, float start, float end, GUIStyle slider, GUIStyle thumb, bool horiz, int id) { return Slider(horiz ? "HorizontalSlider" : "VerticalSlider", position, value, size, start, end, slider); }

		static float Slider(string kind, Rect position, float value, float size, float start, float end, GUIStyle style)
		{
			Pending p = Take(lines.Count, kind);
			float result = p != null && !p.click ? Mathf.Clamp(p.value, Math.Min(start, end), Math.Max(start, end) - size) : value;
			if (result != value) changed = true;
			Record(kind, position, null, style, Str(result));
			return result;
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, skin.textField); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			Pending p = Take(lines.Count, "TextField");
			string result = p != null && p.text != null ? p.text : text;
			if (maxLength >= 0 && result != null && result.Length > maxLength) result = result.Substring(0, maxLength);
			if (result != text) changed = true;
			string name = Record("TextField", position, null, style, result);
			if (p != null && p.text != null) focusedControl = name ?? "";
			return result;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, Content(text), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
		/// <summary>
		/// The window function runs at once inside this call, and clientRect comes back unchanged,
		/// whereas Unity can return a moved rect when the window is dragged.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style)
		{
			Take(lines.Count, "Window");
			Record("Window", clientRect, title, style, "");
			offsets.Push(offset + new Vector2(clientRect.x, clientRect.y));
			try { func(id); }
			finally { offsets.Pop(); }
			return clientRect;
		}

		/// <summary>
		/// These do nothing here; in Unity they make a window draggable or change its stacking
		/// order or focus.
		/// </summary>
		public static void DragWindow() { }
		public static void BringWindowToFront(int windowID) { }
		public static void BringWindowToBack(int windowID) { }
		public static void FocusWindow(int windowID) { }

		public static void BeginGroup(Rect position) { offsets.Push(offset + new Vector2(position.x, position.y)); }
		public static void EndGroup() { offsets.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false, skin.horizontalScrollbar, skin.verticalScrollbar); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, skin.horizontalScrollbar, skin.verticalScrollbar); }
		/// <summary>
		/// The returned scroll position is the one passed in, since nothing here scrolls; Unity
		/// returns the position as changed by the user's scrolling. The always-show flags and
		/// scrollbar styles are ignored.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			Take(lines.Count, "ScrollView");
			Record("ScrollView", position, null, skin.scrollView, Str(scrollPosition.x) + "," + Str(scrollPosition.y));
			offsets.Push(offset + new Vector2(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y));
			return scrollPosition;
		}
		public static void EndScrollView() { offsets.Pop(); }

		public static void SetNextControlName(string name) { nextControlName = name; }
		public static void FocusControl(string name) { focusedControl = name; }
	}

	public static partial class Engine
	{
		public static IReadOnlyList<string> Screen { get { return GUI.lastLines; } }

		public static void Click(int line) { Queue(line, null, new GUI.Pending { click = true }); }

		public static void Click(string text)
		{
			int line = Array.IndexOf(GUI.lastTexts, text);
			if (line < 0) throw new InvalidOperationException("No control \"" + text + "\" on the screen.");
			Click(line);
		}

		public static void Type(int line, string text) { Queue(line, "TextField", new GUI.Pending { text = text }); }

		public static void Slide(int line, float value) { Queue(line, "Slider", new GUI.Pending { value = value }); }

		static void Queue(int line, string expected, GUI.Pending p)
		{
			if (line < 0 || line >= GUI.lastKinds.Length) throw new InvalidOperationException("No line " + line + " on the screen.");
			p.kind = GUI.lastKinds[line];
			if (expected != null && !p.kind.EndsWith(expected, StringComparison.Ordinal))
				throw new InvalidOperationException("Line " + line + " is a " + p.kind + ", not a " + expected + ".");
			GUI.pending[line] = p;
		}
	}
}
