using UnityEngine;

/// <summary>
/// Size and styles of one kind of GarlavexToolTip window.
/// </summary>
public class TooltipSettings {
    public int WindowWidth;
    public int WindowHeight;
    public GUIStyle WindowStyle;
    public GUIStyle HeadingStyle;
    public GUIStyle TextStyle;
}
