/*
 * Asset of layout and text for a save, load and browse dialog: window size, list and preview
 * areas, and list button height and offset. It also holds enabled, disabled and cancel tooltips
 * for each action, plus one nested set of button rectangles per layout.
 */
using UnityEngine;
using System;

/// <summary>
/// Being Serializable lets this be edited as a nested field of the asset.
/// </summary>
[Serializable]
public class GUIData_SLDSaveLoadLayout {
    public Rect ShipNameField;
    public Rect SaveLoadButton;
    public Rect CancelButton;
    public Rect DeleteButton;
}

[Serializable]
public class GUIData_SLDBrowseLayout {
    public Rect ShipNameField;
    public Rect OKButton;
    public Rect EditButton;
    public Rect CancelButton;
    public Rect DeleteButton;
}


/// <summary>
/// SaveLoadLayout and BrowseLayout each carry their own name field, cancel and delete rectangles,
/// so the two layouts can place them differently.
/// </summary>
public class GUIData_SaveLoadDialog : ScriptableObject {
    public GUISkin CurrentSkin;
    public int WindowWidth;
    public int WindowHeight;
    public Rect ShipListBackground;
    public Rect ShipList;
    public Rect PreviewArea;
    public Rect ShipNameLabel;

    public GUIData_SLDSaveLoadLayout SaveLoadLayout;
    public GUIData_SLDBrowseLayout BrowseLayout;

    public int ListButtonHeight;
    public int ListButtonOffset;

    public string SaveTooltip;
    public string SaveDisabledTooltip;
    public string LoadTooltip;
    public string LoadDisabledTooltip;
    public string BrowseOKTooltip;
    public string BrowseOKDisabledTooltip;
    public string EditTooltip;
    public string EditDisabledTooltip;
    public string CancelSaveTooltip;
    public string CancelLoadTooltip;
    public string CancelEditTooltip;
    public string DeleteTooltip;
    public string DeleteDisabledTooltip;
}
