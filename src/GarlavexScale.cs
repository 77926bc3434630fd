using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root container of GarlavexWidgetManager: draws its children with GUI.matrix scaling the virtual
/// layout (GarlavexWidgetManager.Width x Height) to the screen.
/// </summary>
public class GarlavexScale {
    List<IGarlavexWidget> widgets = new List<IGarlavexWidget>();

    public void Add(IGarlavexWidget widget) {
        widgets.Add(widget);
    }

    public void Remove(IGarlavexWidget widget) {
        widgets.Remove(widget);
    }

    public void Update() {
        // Iterates over a copy so widgets may add or remove siblings while updating.
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.Update();
            }
        }
    }

    public void UpdateGUI() {
        Matrix4x4 matrix = GUI.matrix;
        Vector3 scale = new Vector3(Screen.width / GarlavexWidgetManager.Width, Screen.height / GarlavexWidgetManager.Height, 1);
        GUI.matrix = matrix * Matrix4x4.Scale(scale);
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.UpdateGUI();
            }
        }
        // Restores the matrix so GUI drawn later is not scaled too.
        GUI.matrix = matrix;
    }
}
