using UnityEngine;

/// <summary>
/// Asset of skin, window size and rectangles for the header, list, view panel and five buttons,
/// plus the height of each list item.
/// </summary>
public class GUIData_ManageProfiles : ScriptableObject {
    public GUISkin SkinToUse;
    
    public int Width;
    public int Height;

    public Rect Header;
    public Rect ListBackground;
    public Rect List;
    public int ListItemHeight;

    public Rect ViewBackground;
    public Rect ViewHeader;
    public Rect ViewLabels;
    public Rect ViewValues;

    public Rect CloseButton;
    public Rect CreateNewButton;
    public Rect LoadButton;
    public Rect CopyButton;
    public Rect DeleteButton;
}
