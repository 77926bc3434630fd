using UnityEngine;

/// <summary>
/// Asset pairing a GUIAnimation with a point offset from a button.
/// </summary>
public class GUIData_TutorialSelection : ScriptableObject {
    public GUIAnimation Animation;
    public UnityPoint OffsetFromButton;
}
