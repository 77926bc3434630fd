/*
 * Layout asset holding a background, a window label, and back, build and browse buttons.
 */
using UnityEngine;

public class GUISShipOMatic : GUISBase {
	public GUIBaseSetup BackButton;
	public GUIBaseSetup Background;
	public GUIBaseSetup BuildButton;
	public GUIBaseSetup BrowseButton;
	public GUIBaseSetup WindowLabel;
}
