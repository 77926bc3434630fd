using UnityEngine;

/// <summary>
/// Asset of layout values for a results window: skin, window size, preview and stats areas, a parts
/// frame and rows, and medal textures with padding. Each of five buttons and a use-timer control
/// gets a style name, a rectangle and a tooltip.
/// </summary>
public class GUIData_ResultsScreen : ScriptableObject {
    public GUISkin CurrentSkin;

    public int WindowWidth;
    public int WindowHeight;

    public Rect PreviewArea;

    public Rect StatsFrame;
    public Rect StatsHeader;
    public Rect StatsText;
    public Rect StatsNumbers;

    public Rect PartsFrame;
    public UnitySize PartsHeader;
    public int PartsOffset;
    /// <summary>
    /// Defaults to 2 rows when the asset is created.
    /// </summary>
    public int PartRows = 2;

    public Texture GoldMedal;
    public Texture SilverMedal;
    public float MedalPaddingX;
    public float MedalPaddingY;
    public float MedalRowOffset;
    
    public string UseTimerText;

    /// <summary>
    /// Button styles are stored as names, not as GUIStyle values.
    /// </summary>
    public string NextButtonStyle;
    public string ReplayButtonStyle;
    public string MenuButtonStyle;
    public string BrowseShipsButtonStyle;
    public string EditButtonStyle;
    public string UseTimerStyle;

    public Rect NextButton;
    public Rect ReplayButton;
    public Rect MenuButton;
    public Rect BrowseShipsButton;
    public Rect EditButton;
    public Rect UseTimerPosition;

    public string NextTooltip;
    public string ReplayTooltip;
    public string MenuTooltip;
    public string BrowseTooltip;
    public string EditTooltip;
    public string UseTimerTooltip;
}
