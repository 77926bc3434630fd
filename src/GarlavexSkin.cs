/*
 * Updates its enabled children and draws them with its own GUI skin. The skin in effect before is
 * put back afterward, so widgets drawn later keep it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws its children with skin as GUI.skin; without a skin the current one stays.
/// </summary>
public class GarlavexSkin : BaseWidget {
    public GUISkin skin;

    List<IGarlavexWidget> widgets = new List<IGarlavexWidget>();

    public void AddWidget(IGarlavexWidget widget) {
        widgets.Add(widget);
    }

    public override void Update() {
        // ToArray iterates a copy, so a child can call AddWidget during the pass without breaking
        // the loop.
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.Update();
            }
        }
    }

    public override void UpdateGUI() {
        GUISkin previous = GUI.skin;
        if (skin != null) {
            GUI.skin = skin;
        }
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.UpdateGUI();
            }
        }
        GUI.skin = previous;
    }
}
