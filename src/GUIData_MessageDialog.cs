using UnityEngine;

/// <summary>
/// Asset of a dialog's skin, size and text rectangle, and its button size with an offset from the
/// bottom.
/// </summary>
public class GUIData_MessageDialog : ScriptableObject {
    public GUISkin SkinToUse;
    public int Width;
    public int Height;
    public Rect Text;
    public int ButtonWidth;
    public int ButtonHeight;
    public float ButtonBottomOffset;
}
