// Part of the stand-in for the Unity engine: GUILayout, GUILayoutOption, GUIUtility, GUIClip, GUIElement and GUIText.
using System;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}

	public sealed class GUILayout
	{
		// Layout controls stack down the left edge of the screen, one row each.
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUIContent content = new GUIContent(text);
			Vector2 size = GUI.skin.toggle.CalcSize(content);
			bool result = GUI.Toggle(new Rect(0, GUI.layoutY, size.x, size.y), value, content, GUI.skin.toggle);
			GUI.layoutY += size.y;
			return result;
		}
	}

	public class GUIUtility
	{
		public static int hotControl { get; set; }
		public static int keyboardControl { get; set; }

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return GUI.matrix.MultiplyPoint(guiPoint + GUI.offset); }
	}

	public sealed class GUIClip
	{
		public static Vector2 Unclip(Vector2 pos) { return pos + GUI.offset; }
	}

	public class GUIElement : Behaviour
	{
	}

	public sealed class GUIText : GUIElement
	{
		string m_Text = "";
		Material m_Material;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
	}
}
