/*
 * Asset holding the GUI skin and the tooltip style, offset, width and delay.
 */
using UnityEngine;

public class GlobalGUIData : ScriptableObject
{
	public GUISkin Skin;
	
	public string TooltipStyle;
	public UnityPoint TooltipCursorOffset;
	public int TooltipMaxWidth;
	public float TolltipDelay;
}
