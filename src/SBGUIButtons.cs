using System;
using UnityEngine;

/// <summary>
/// Layout (rect and style name) of each ship-builder toolbar button, part of ShipBuilderGUISettings.
/// </summary>
[Serializable]
public class SBGUIButtons
{
	public GuiLayoutData NewShipLayout;
	public GuiLayoutData SaveShipLayout;
	public GuiLayoutData SaveAsShipLayout;
	public GuiLayoutData ShipLabelLayout;
	public GuiLayoutData LoadShipLayout;
	public GuiLayoutData CloneShipLayout;
	public GuiLayoutData UndoShipLayout;
	public GuiLayoutData RedoShipLayout;
	public GuiLayoutData HelpShipLayout;
	public GuiLayoutData ExitShipLayout;
}
