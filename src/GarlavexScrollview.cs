using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws its children inside a scroll view over contentRect; their positions are relative to the
/// content.
/// </summary>
public class GarlavexScrollview : BaseWidget {
    public Rect contentRect;
    /// <summary>
    /// When set, contentRect is made to cover the children each pass.
    /// </summary>
    public bool autoResize;
    public bool alwaysShowHorizontal;
    public bool alwaysShowVertical;
    public GUIStyle horizontalScrollbar;
    public GUIStyle verticalScrollbar;

    Vector2 scrollPosition;
    List<IGarlavexWidget> widgets = new List<IGarlavexWidget>();

    public void AddWidget(IGarlavexWidget widget) {
        widgets.Add(widget);
    }

    public void RemoveWidget(IGarlavexWidget widget) {
        widgets.Remove(widget);
    }

    public override void Update() {
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.Update();
            }
        }
    }

    public override void UpdateGUI() {
        if (autoResize) {
            Resize();
        }

        if (horizontalScrollbar == null || verticalScrollbar == null) {
            scrollPosition = GUI.BeginScrollView(position, scrollPosition, contentRect, alwaysShowHorizontal, alwaysShowVertical);
        } else {
            scrollPosition = GUI.BeginScrollView(position, scrollPosition, contentRect, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar);
        }
        foreach (IGarlavexWidget widget in widgets.ToArray()) {
            if (widget.enabled) {
                widget.UpdateGUI();
            }
        }
        GUI.EndScrollView();
    }

    void Resize() {
        // The content reaches from the origin to the far edges of the children.
        float width = 0, height = 0;
        foreach (IGarlavexWidget widget in widgets) {
            width = Mathf.Max(width, widget.position.x + widget.position.width);
            height = Mathf.Max(height, widget.position.y + widget.position.height);
        }
        contentRect = new Rect(0, 0, width, height);
    }
}
