/*
 * Widget that draws a GUI box with its content at its position, using the default box style when
 * style is null.
 */
using UnityEngine;

public class GarlavexBox : BaseWidget {
    public GUIContent  content;
    public GUIStyle style;
    
    public override void UpdateGUI() {
        Box();
    }

    void Box() {
        if (style == null) {
            GUI.Box(position, content);
        } else {
            GUI.Box(position, content, style);
        }
    }
}
