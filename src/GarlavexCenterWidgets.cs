using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws its children centred in its own rectangle: the box around all children, enabled or
/// not, is moved so its centre meets the centre of position.
/// </summary>
public class GarlavexCenterWidgets : BaseWidget {
    List<IGarlavexWidget> widgets = new List<IGarlavexWidget>();

    public void AddWidget(IGarlavexWidget widget) {
        widgets.Add(widget);
    }

    public override void Update() {
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.Update();
            }
        }
    }

    public override void UpdateGUI() {
        if (widgets.Count == 0) {
            return;
        }
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (IGarlavexWidget widget in widgets) {
            Rect r = widget.position;
            minX = Mathf.Min(minX, r.x);
            minY = Mathf.Min(minY, r.y);
            maxX = Mathf.Max(maxX, r.x + r.width);
            maxY = Mathf.Max(maxY, r.y + r.height);
        }

        // The group starts where the children's origin lands once their box is centred.
        float x = position.x + (position.width - (maxX - minX)) / 2 - minX;
        float y = position.y + (position.height - (maxY - minY)) / 2 - minY;
        GUI.BeginGroup(new Rect(x, y, maxX, maxY));
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.UpdateGUI();
            }
        }
        GUI.EndGroup();
    }
}
