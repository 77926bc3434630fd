using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws its children inside a GUI group, so their positions are relative to the group's.
/// </summary>
public class GarlavexGroup : BaseWidget {
    List<IGarlavexWidget> widgets = new List<IGarlavexWidget>();

    public void Add(IGarlavexWidget widget) {
        widgets.Add(widget);
    }

    public void Remove(IGarlavexWidget widget) {
        widgets.Remove(widget);
    }

    public override void Update() {
        // Iterates over a copy so widgets may add or remove siblings while updating.
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.Update();
            }
        }
    }

    public override void UpdateGUI() {
        GUI.BeginGroup(position);
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.UpdateGUI();
            }
        }
        GUI.EndGroup();
    }
}
