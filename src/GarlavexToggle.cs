using UnityEngine;

public class GarlavexToggle : BaseWidget {
    public GUIContent content;
    public GUIStyle style;
    public bool toggleValue;
    /// <summary>
    /// A locked toggle is still drawn but ignores clicks.
    /// </summary>
    public bool toggleEnabled = true;

    const float doubleClickTime = 0.4f;
    float lastClick = float.NegativeInfinity;

    // Events
    public event ToggleEvent ValueChanged;
    public event ButtonEvent DoubleClick;

    public override void UpdateGUI() {
        bool result = Toggle();
        if (!toggleEnabled || result == toggleValue) {
            return;
        }

        // Stored before the events, so handlers read the new value from toggleValue.
        toggleValue = result;

        // Two clicks within doubleClickTime count as a double click: its second click raises
        // DoubleClick only, so each click raises one event.
        float now = Time.realtimeSinceStartup;
        if (now - lastClick < doubleClickTime && DoubleClick != null) {
            DoubleClick(this);
        } else if (ValueChanged != null) {
            ValueChanged(this, toggleValue);
        }
        lastClick = now;
    }

    bool Toggle() {
        if (style == null) {
            return GUI.Toggle(position, toggleValue, content);
        } else {
            return GUI.Toggle(position, toggleValue, content, style);
        }
    }
}
