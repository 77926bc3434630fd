/*
 * Asset of layout values read by ConfirmDialog: skin, window size, text rectangle, button size and
 * button area.
 */
using UnityEngine;

public class GUIData_ConfirmDialog : ScriptableObject {
    public GUISkin SkinToUse;
    public int Width;
    public int Height;
    public Rect Text;
    public int ButtonWidth;
    public int ButtonHeight;
    public Rect ButtonArea;
}
