using UnityEngine;

/// <summary>
/// Widget that tracks a held press. Update samples the left mouse button, and UpdateGUI combines
/// that with GUI.RepeatButton. Pressed fires, with DoubleClicked if within doubleClickTime, on the
/// first pass the held button is over the widget. Repeat fires on every pass while held, and
/// Released fires once the mouse goes up, even away from the widget.
/// </summary>
public class GarlavexRepeatButton : BaseWidget {
    public GUIContent content;
    public GUIStyle style;
    public float doubleClickTime = 0.4f;
    
    /// <summary>
    /// Sampled in Update, so Update must run before UpdateGUI for the state to be current.
    /// </summary>
    bool pressed;
    bool btnResult;
    /// <summary>
    /// Latches the press, so that Pressed fires once per hold and Repeat keeps firing after the
    /// pointer leaves the button.
    /// </summary>
    bool isDown;
    float lastPress;

    // Events
    public event ButtonEvent Pressed;
    public event ButtonEvent Released;
    public event ButtonEvent Repeat;
    public event ButtonEvent DoubleClicked;

    public override void Update() {
        pressed = Input.GetMouseButton(0);
    }

    public override void UpdateGUI() {
        btnResult = Button();

        // Initial press
        if (pressed && btnResult && !isDown) {
            isDown = true;
            SendEvent(Pressed);

            // Check for double click
            float t = Time.realtimeSinceStartup - lastPress;
            if (t < doubleClickTime) {
                SendEvent(DoubleClicked);
            }

            lastPress = Time.realtimeSinceStartup;
        }

        // Repeat send
        if (pressed && isDown) {
            // This also fires on the same pass as Pressed, so a hold always yields at least one
            // Repeat.
            SendEvent(Repeat);
        }

        // Released
        if (!pressed && isDown) {
            isDown = false;
            SendEvent(Released);
        }
    }

    void SendEvent(ButtonEvent e) {
        // Unlike GarlavexButton, events are dropped while allowEvents is off.
        if (e != null && allowEvents) {
            e.Invoke(this);
        }
    }

    bool Button() {
        if (style == null) { 
            return GUI.RepeatButton(position, content);
        } else {
            return GUI.RepeatButton(position, content, style);
        }
    }
}
