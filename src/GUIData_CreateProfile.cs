using UnityEngine;

/// <summary>
/// Asset of skin, window size, element rectangles and tooltip texts, with separate create and copy
/// versions of the enabled, disabled and cancel tooltips.
/// </summary>
public class GUIData_CreateProfile : ScriptableObject {
    public GUISkin SkinToUse;

    public int Width;
    public int Height;

    public Rect Header;
    public Rect TextField;
    public Rect CreateButton;
    public Rect CancelButton;

    public string CreateEnabledTooltip;
    public string CreateDisabledTooltip;
    public string CopyEnabledTooltip;
    public string CopyDisabledTooltip;
    public string CancelCreateTooltip;
    public string CancelCopyTooltip;
}
