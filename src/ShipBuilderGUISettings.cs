/*
 * Stores three GuiLayoutData entries and one SBGUIButtons layout as a ScriptableObject asset.
 */
using UnityEngine;

public class ShipBuilderGUISettings : ScriptableObject {

	public GuiLayoutData TopPanelLayout;
	public GuiLayoutData LeftPanelLayout;
	public GuiLayoutData ToolBoxLayout;
	public SBGUIButtons ButtonLayout;


}
