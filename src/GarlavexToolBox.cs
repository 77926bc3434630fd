using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks its tool groups top to bottom inside its position, drawn with Skin as GUI.skin.
/// </summary>
public class GarlavexToolBox : BaseWidget {
    public GUISkin Skin;
    public List<GarlavexToolGroup> Groups = new List<GarlavexToolGroup>();

    const float GroupSpacing = 8;

    public override void Update() {
        foreach (GarlavexToolGroup group in Groups) {
            if (group.enabled) {
                group.Update();
            }
        }
    }

    public override void UpdateGUI() {
        GUISkin previous = GUI.skin;
        if (Skin != null) {
            GUI.skin = Skin;
        }
        GUI.BeginGroup(position);
        float y = 0;
        foreach (GarlavexToolGroup group in Groups) {
            if (!group.enabled) {
                continue;
            }
            // The group sets its own height while drawing, so the next one starts below it.
            group.position = new Rect(0, y, width, group.height);
            group.UpdateGUI();
            y += group.height + GroupSpacing;
        }
        GUI.EndGroup();
        GUI.skin = previous;
    }
}
