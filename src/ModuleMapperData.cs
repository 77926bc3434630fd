/*
 * Stores inspector-set data for a key-mapping window: a GUI skin and style names, sizes and
 * positions for the window and its boxes and texts, hover and rebinding key colors, and label
 * texts.
 */
using UnityEngine;

public class ModuleMapperData : ScriptableObject {
	// GUI
	public GUISkin Skin;
	public string WindowStyle;
	public string MappingBoxStyle;
	public string MappingTextStyle;
	public string InformationBoxStyle;
	public string InformationTextStyle;
	
	public UnitySize WindowSize;
	public Rect MappingBoxRect;	
	public Rect InformationBoxRect;

	public Rect MappingTextPosition;
	public Rect InformationTextPosition;

	public Color KeyHoverColor;
	public Color KeyRebindingColor;

	//Strings
	public string HoverText;
	public string MappingRocketText;
	public string MappingToolText;
}
