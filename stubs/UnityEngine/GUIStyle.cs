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
		Color m_TextColor = Color.black;

		public Texture2D background { get { return m_Background; } set { m_Background = value; } }
		public Color textColor { get { return m_TextColor; } set { m_TextColor = value; } }
	}

	[Serializable]
	public sealed class GUIStyle
	{
		const float CharWidth = 8f, LineHeight = 20f;

		string m_Name = "";
		GUIStyleState m_Normal = new GUIStyleState(), m_Hover = new GUIStyleState(), m_Active = new GUIStyleState(), m_Focused = new GUIStyleState();
		GUIStyleState m_OnNormal = new GUIStyleState(), m_OnHover = new GUIStyleState(), m_OnActive = new GUIStyleState(), m_OnFocused = new GUIStyleState();
		RectOffset m_Padding = new RectOffset(), m_Margin = new RectOffset(), m_Border = new RectOffset(), m_Overflow = new RectOffset();
		int m_FontSize;
		bool m_WordWrap;
		float m_FixedWidth, m_FixedHeight;

		static GUIStyle s_None;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			m_Name = other.m_Name;
			m_Normal = Copy(other.m_Normal); m_Hover = Copy(other.m_Hover); m_Active = Copy(other.m_Active); m_Focused = Copy(other.m_Focused);
			m_OnNormal = Copy(other.m_OnNormal); m_OnHover = Copy(other.m_OnHover); m_OnActive = Copy(other.m_OnActive); m_OnFocused = Copy(other.m_OnFocused);
			m_Padding = Copy(other.m_Padding); m_Margin = Copy(other.m_Margin); m_Border = Copy(other.m_Border); m_Overflow = Copy(other.m_Overflow);
			m_FontSize = other.m_FontSize; m_WordWrap = other.m_WordWrap; m_FixedWidth = other.m_FixedWidth; m_FixedHeight = other.m_FixedHeight;
		}

		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
		static RectOffset Copy(RectOffset r) { return new RectOffset(r.left, r.right, r.top, r.bottom); }

		public static GUIStyle none { get { if (s_None == null) s_None = new GUIStyle(); return s_None; } }
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public string name { get { return m_Name; } set { m_Name = value; } }
		public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
		public GUIStyleState hover { get { return m_Hover; } set { m_Hover = value; } }
		public GUIStyleState active { get { return m_Active; } set { m_Active = value; } }
		public GUIStyleState focused { get { return m_Focused; } set { m_Focused = value; } }
		public GUIStyleState onNormal { get { return m_OnNormal; } set { m_OnNormal = value; } }
		public GUIStyleState onHover { get { return m_OnHover; } set { m_OnHover = value; } }
		public GUIStyleState onActive { get { return m_OnActive; } set { m_OnActive = value; } }
		public GUIStyleState onFocused { get { return m_OnFocused; } set { m_OnFocused = value; } }
		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
		public RectOffset margin { get { return m_Margin; } set { m_Margin = value; } }
		public RectOffset border { get { return m_Border; } set { m_Border = value; } }
		public RectOffset overflow { get { return m_Overflow; } set { m_Overflow = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public bool wordWrap { get { return m_WordWrap; } set { m_WordWrap = value; } }
		public float fixedWidth { get { return m_FixedWidth; } set { m_FixedWidth = value; } }
		public float fixedHeight { get { return m_FixedHeight; } set { m_FixedHeight = value; } }
		public float lineHeight { get { return LineHeight; } }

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
			return new Vector2(m_FixedWidth > 0 ? m_FixedWidth : w + padding.horizontal, m_FixedHeight > 0 ? m_FixedHeight : h + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			if (m_FixedHeight > 0) return m_FixedHeight;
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
		public GUIStyle textArea { get { return m_textArea; } set { m_textArea = value; } }
		public GUIStyle button { get { return m_button; } set { m_button = value; } }
		public GUIStyle toggle { get { return m_toggle; } set { m_toggle = value; } }
		public GUIStyle window { get { return m_window; } set { m_window = value; } }
		public GUIStyle horizontalSlider { get { return m_horizontalSlider; } set { m_horizontalSlider = value; } }
		public GUIStyle horizontalSliderThumb { get { return m_horizontalSliderThumb; } set { m_horizontalSliderThumb = value; } }
		public GUIStyle verticalSlider { get { return m_verticalSlider; } set { m_verticalSlider = value; } }
		public GUIStyle verticalSliderThumb { get { return m_verticalSliderThumb; } set { m_verticalSliderThumb = value; } }
		public GUIStyle horizontalScrollbar { get { return m_horizontalScrollbar; } set { m_horizontalScrollbar = value; } }
		public GUIStyle horizontalScrollbarThumb { get { return m_horizontalScrollbarThumb; } set { m_horizontalScrollbarThumb = value; } }
		public GUIStyle horizontalScrollbarLeftButton { get { return m_horizontalScrollbarLeftButton; } set { m_horizontalScrollbarLeftButton = value; } }
		public GUIStyle horizontalScrollbarRightButton { get { return m_horizontalScrollbarRightButton; } set { m_horizontalScrollbarRightButton = value; } }
		public GUIStyle verticalScrollbar { get { return m_verticalScrollbar; } set { m_verticalScrollbar = value; } }
		public GUIStyle verticalScrollbarThumb { get { return m_verticalScrollbarThumb; } set { m_verticalScrollbarThumb = value; } }
		public GUIStyle verticalScrollbarUpButton { get { return m_verticalScrollbarUpButton; } set { m_verticalScrollbarUpButton = value; } }
		public GUIStyle verticalScrollbarDownButton { get { return m_verticalScrollbarDownButton; } set { m_verticalScrollbarDownButton = value; } }
		public GUIStyle scrollView { get { return m_ScrollView; } set { m_ScrollView = value; } }
		public GUIStyle[] customStyles { get { return m_CustomStyles; } set { m_CustomStyles = value; } }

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

		public GUIStyle FindStyle(string styleName) { return GetStyle(styleName); }
	}
}
