/*
 * Serializable setup classes hold inspector-edited layout for GUI widgets such as discrete
 * sliders, windows and scroll views. AspectRatioPosition keeps one Rect per supported aspect ratio
 * and returns or stores the one matching the current ratio. GUISkinStyle names a style by string
 * and resolves it against a skin each time it is read.
 */
using UnityEngine;

[System.Serializable]
public class GUIDiscreteSliderSetup {
	public AspectRatioPosition Position;

	public GUISkinStyle ThumbStyle;
	public GUISkinStyle SliderStyle;

	public int Start;
	public int End=5;
	public int Size=1;
	public int Value;
	
	public int Id;
	
	public bool Horizontal=true;
}


[System.Serializable]
public class GUIWindowSetup {
	public AspectRatioPosition Position;
	public GUIContent Content;
	public GUISkinStyle Style;
	public bool Movable=false;
}

[System.Serializable]
public class GUIScrollViewSetup {
	public AspectRatioPosition Position;
	public GUISkinStyle VerticalScrollbarStyle;
	public GUISkinStyle HorizontalScrollbarStyle;
	
	public bool AlwaysHorizontal=false;
	public bool AlwaysVertical;
	public bool AutoResize;
	public AspectRatioPosition ContentPosition;
}

[System.Serializable]
public class GUISkinStyle {
	public GUISkin Skin;
	public string Style = "button";
	
	public GUIStyle GUIStyle {
		get {
			// With no skin assigned, the lookup uses whatever GUI.skin is active at the moment of
			// the call.
			if(Skin==null) return GUI.skin.GetStyle(Style);
			return Skin.GetStyle( Style );
		}
	}
	
	/// <summary>
	/// Lets a GUISkinStyle be passed where a GUIStyle is expected, running the lookup on each
	/// conversion.
	/// </summary>
	public static implicit operator GUIStyle (GUISkinStyle skinStyle) {
		return skinStyle.GUIStyle;
	}
}

[System.Serializable]
public class AspectRatioPosition {
	public Rect Position_16_9;
	public Rect Position_16_10;
	public Rect Position_4_3;
	
	internal Rect GetPosition(AspectRatio CurrentAspectRatio){
		switch(CurrentAspectRatio){
			case AspectRatio.A16_10:	return Position_16_10;
			case AspectRatio.A16_9:		return Position_16_9;
			// 4:3 shares the default branch, so any other enum value reads and writes
			// Position_4_3.
			case AspectRatio.A4_3:
			default: return Position_4_3;
		}
	}
	
	internal void SetPosition( Rect rect, AspectRatio CurrentAspectRatio ){
		switch(CurrentAspectRatio){
			case AspectRatio.A16_10: Position_16_10=rect; break;
			case AspectRatio.A16_9: Position_16_9=rect; break;
			case AspectRatio.A4_3:
			default: Position_4_3=rect; break;
		}
	}
}
