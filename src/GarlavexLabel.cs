using UnityEngine;

public class GarlavexLabel : BaseWidget {
    public GUIContent content;
    public GUIStyle style;

    public GarlavexLabel() {
        content = new GUIContent();
    }

    public override void UpdateGUI() {
        // Falls back to the current skin's label style when no style is given.
        if (style == null) {
            GUI.Label(position, content);
        } else {
            GUI.Label(position, content, style);
        }
    }
}
