/*
 * Widget that draws a GUI button on each GUI pass and raises Pressed on a click. It also raises
 * DoubleClicked when that click comes within doubleClickTime seconds of the one before. A disabled
 * button is still drawn, using disabledStyle when set, but its click result is dropped.
 */
using UnityEngine;

public class GarlavexButton : BaseWidget {
    public GUIContent content;
    public GUIStyle enabledStyle;
    public GUIStyle disabledStyle;
    public bool buttonEnabled = true;
    public float doubleClickTime = 0.4f;

    /// <summary>
    /// Starts at 0, so a first click within doubleClickTime of startup also counts as a double
    /// click.
    /// </summary>
    private float lastPress;

    // Constructor
    public GarlavexButton() {
        content = new GUIContent();
    }

    // Events
    public event ButtonEvent Pressed;
    public event ButtonEvent DoubleClicked;

    public override void Update() {
    }

    public override void UpdateGUI() {
        if (Button()) {
            SendEvent(Pressed);

            // Check for double click
            float t = Time.realtimeSinceStartup - lastPress;
            // Clicks at 10.0 and 10.3 give t = 0.3 < 0.4, so DoubleClicked follows Pressed. A
            // third click at 10.6 is measured from 10.3 and also fires it.
            if (t < doubleClickTime) {
                SendEvent(DoubleClicked);
            }

            lastPress = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Skips events that have no subscribers.
    /// </summary>
    void SendEvent(ButtonEvent e) {
        if (e != null) {
            e.Invoke(this);
        }
    }

    bool Button() {
        if (buttonEnabled) {
            if (enabledStyle == null) { 
                return GUI.Button(position, content);
            } else {
                return GUI.Button(position, content, enabledStyle);
            }
        } else {
            if (disabledStyle == null) { 
                GUI.Button(position, content);
            } else {
                GUI.Button(position, content, disabledStyle);
            }
        }

        return false;
    }
}
