using UnityEngine;

/// <summary>
/// Asset holding a skin and the width and height of the skip and next buttons.
/// </summary>
public class GUIData_TutorialMessage : ScriptableObject {
    public GUISkin SkinToUse;

    public int SkipButtonWidth;
    public int SkipButtonHeight;

    public int NextButtonWidth;
    public int NextButtonHeight;
}
