using UnityEngine;

/// <summary>
/// Draws one widget with GUI.color set to color, e.g. to fade it.
/// </summary>
public class GarlavexColor : BaseWidget {
    public Color color = Color.white;

    IGarlavexWidget widget;

    public GarlavexColor(IGarlavexWidget content) {
        widget = content;
    }

    public override void Update() {
        if (widget.enabled) {
            widget.Update();
        }
    }

    public override void UpdateGUI() {
        if (!widget.enabled) {
            return;
        }
        Color previous = GUI.color;
        GUI.color = color;
        widget.UpdateGUI();
        GUI.color = previous;
    }
}
