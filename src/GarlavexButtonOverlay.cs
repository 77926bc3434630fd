/*
 * Draws the base button, then lays an empty label in OverlayStyle over the same rectangle while
 * the button is disabled.
 */
using UnityEngine;
using Rect = UnityEngine.Rect;

public class GarlavexButtonOverlay : GarlavexButton
{
	public GUIStyle OverlayStyle;

	public override void UpdateGUI()
	{
		base.UpdateGUI();

		if (!buttonEnabled)
		{
			GUI.Label(position, GUIContent.none, OverlayStyle);
		}
	}
}
