// Part of the stand-in for the Unity engine: GUIContent, GUIStyle, GUIStyleState and GUISkin (size estimates, named styles).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public sealed class GUIContent
	{
		string m_Text = "";
		Texture m_Image;
		string m_Tooltip = "";

		public static GUIContent none = new GUIContent("");

		public GUIContent() { }
		public GUIContent(string text) : this(text, null, "") { }
		public GUIContent(Texture image) : this("", image, "") { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
		public GUIContent(Texture image, string tooltip) : this("", image, tooltip) { }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { m_Text = src.m_Text; m_Image = src.m_Image; m_Tooltip = src.m_Tooltip; }

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Texture image { get { return m_Image; } set { m_Image = value; } }
		public string tooltip { get { return m_Tooltip; } set { m_Tooltip = value; } }
	}

	[Serializable]
	public sealed class GUIStyleState
	{
		Texture2D m_Background;

		public Texture2D background { get { return m_Background; } set { m_Background = value; } }
	}

	[Serializable]
	public sealed class GUIStyle
	{
		const float CharWidth = 8f, LineHeight = 20f;

		string m_Name = "";
		GUIStyleState m_Normal = new GUIStyleState();
		RectOffset m_Padding = new RectOffset();

		static GUIStyle s_None;

		public GUIStyle() { }

		public static GUIStyle none { get { if (s_None == null) s_None = new GUIStyle(); return s_None; } }
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public string name { get { return m_Name; } set { m_Name = value; } }
		public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
		public float lineHeight { get { return LineHeight; } }

		/// <summary>
		/// Sizes come from a fixed 8 pixels per character and 20 per line plus padding, not from
		/// the style's font as in Unity; "Hi\nthere" measures 40 by 40 before padding.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content == null || content.text == null ? "" : content.text;
			float w = 0, h = 0;
			foreach (string line in text.Split('\n'))
			{
				w = Math.Max(w, line.Length * CharWidth);
				h += LineHeight;
			}
			if (content != null && content.image != null)
			{
				w += content.image.width;
				h = Math.Max(h, content.image.height);
			}
			return new Vector2(w + padding.horizontal, h + padding.vertical);
		}

		/// <summary>
		/// Wrapping is estimated by character count rather than measured with the font as in Unity:
		/// width 80 with no padding fits 10 characters a line, so a 25-character line counts as 3
		/// lines, or 60 pixels.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			string text = content == null || content.text == null ? "" : content.text;
			int perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
			int lines = 0;
			foreach (string line in text.Split('\n'))
				lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			return lines * LineHeight + padding.vertical;
		}

		public override string ToString() { return name; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		GUIStyle m_box, m_label, m_textField, m_textArea, m_button, m_toggle, m_window;
		GUIStyle m_horizontalSlider, m_horizontalSliderThumb, m_verticalSlider, m_verticalSliderThumb;
		GUIStyle m_horizontalScrollbar, m_horizontalScrollbarThumb, m_horizontalScrollbarLeftButton, m_horizontalScrollbarRightButton;
		GUIStyle m_verticalScrollbar, m_verticalScrollbarThumb, m_verticalScrollbarUpButton, m_verticalScrollbarDownButton;
		GUIStyle m_ScrollView;
		GUIStyle[] m_CustomStyles = new GUIStyle[0];
		Dictionary<string, GUIStyle> placeholders = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin()
		{
			m_box = Blank("box"); m_label = Blank("label"); m_textField = Blank("textfield"); m_textArea = Blank("textarea");
			m_button = Blank("button"); m_toggle = Blank("toggle"); m_window = Blank("window");
			m_horizontalSlider = Blank("horizontalslider"); m_horizontalSliderThumb = Blank("horizontalsliderthumb");
			m_verticalSlider = Blank("verticalslider"); m_verticalSliderThumb = Blank("verticalsliderthumb");
			m_horizontalScrollbar = Blank("horizontalscrollbar"); m_horizontalScrollbarThumb = Blank("horizontalscrollbarthumb");
			m_horizontalScrollbarLeftButton = Blank("horizontalscrollbarleftbutton"); m_horizontalScrollbarRightButton = Blank("horizontalscrollbarrightbutton");
			m_verticalScrollbar = Blank("verticalscrollbar"); m_verticalScrollbarThumb = Blank("verticalscrollbarthumb");
			m_verticalScrollbarUpButton = Blank("verticalscrollbarupbutton"); m_verticalScrollbarDownButton = Blank("verticalscrollbardownbutton");
			m_ScrollView = Blank("scrollview");
		}

		// The art of the missing skins is a blank placeholder texture, so sizes read from it are never null.
		static GUIStyle Blank(string name)
		{
			GUIStyle style = new GUIStyle { name = name };
			style.normal.background = new Texture2D(64, 64) { name = name };
			return style;
		}

		public GUIStyle box { get { return m_box; } set { m_box = value; } }
		public GUIStyle label { get { return m_label; } set { m_label = value; } }
		public GUIStyle textField { get { return m_textField; } set { m_textField = value; } }
		public GUIStyle button { get { return m_button; } set { m_button = value; } }
		public GUIStyle toggle { get { return m_toggle; } set { m_toggle = value; } }
		public GUIStyle window { get { return m_window; } set { m_window = value; } }
		public GUIStyle horizontalSlider { get { return m_horizontalSlider; } set { m_horizontalSlider = value; } }
		public GUIStyle horizontalSliderThumb { get { return m_horizontalSliderThumb; } set { m_horizontalSliderThumb = value; } }
		public GUIStyle horizontalScrollbar { get { return m_horizontalScrollbar; } set { m_horizontalScrollbar = value; } }
		public GUIStyle verticalScrollbar { get { return m_verticalScrollbar; } set { m_verticalScrollbar = value; } }
		public GUIStyle scrollView { get { return m_ScrollView; } set { m_ScrollView = value; } }

		IEnumerable<GUIStyle> Styles()
		{
			yield return m_box; yield return m_label; yield return m_textField; yield return m_textArea;
			yield return m_button; yield return m_toggle; yield return m_window;
			yield return m_horizontalSlider; yield return m_horizontalSliderThumb; yield return m_verticalSlider; yield return m_verticalSliderThumb;
			yield return m_horizontalScrollbar; yield return m_horizontalScrollbarThumb; yield return m_horizontalScrollbarLeftButton; yield return m_horizontalScrollbarRightButton;
			yield return m_verticalScrollbar; yield return m_verticalScrollbarThumb; yield return m_verticalScrollbarUpButton; yield return m_verticalScrollbarDownButton;
			yield return m_ScrollView;
			if (m_CustomStyles != null)
				foreach (GUIStyle s in m_CustomStyles) yield return s;
		}

		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in Styles())
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			GUIStyle style;
			if (!placeholders.TryGetValue(styleName ?? "", out style))
				placeholders[styleName ?? ""] = style = Blank(styleName ?? "");
			return style;
		}

		/// <summary>
		/// FindStyle never gives null here, since an unknown name yields a blank placeholder from
		/// GetStyle; Unity's FindStyle returns null when no style has that name.
		/// </summary>
		public GUIStyle FindStyle(string styleName) { return GetStyle(styleName); }
	}
}
