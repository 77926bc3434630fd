/*
 * Static hub for the widget system. It keeps the top-level widgets in a GarlavexScale, hands out
 * GUI window IDs, and tracks a virtual screen size chosen from the real aspect ratio. Initialize
 * must run before widgets are added; after that, the per-frame Update and the per-pass UpdateGUI
 * drive the dialogs, the widgets, the timed tooltip and window focus.
 */
using System;
using UnityEngine;

public static class GarlavexWidgetManager
{
    private static float width = 1024f;
    private static float height = 768f;

    private static AspectRatio aspectRatio;

    private static int nextWindowID = 0;

    private static GarlavexScale scale;

    private static int tooltipWindowID;

    public static float Width
    {
        get
        {
            return width;
        }
    }

    public static float Height
    {
        get
        {
            return height;
        }
    }

    public static AspectRatio AspectRatio
    {
        get
        {
            return aspectRatio;
        }
    }

    public static void Initialize()
    {
        // The tooltip window ID is taken only on the first call, so repeated Initialize calls keep
        // the same ID.
        if (scale == null)
        {
            scale = new GarlavexScale();
            tooltipWindowID = GetNewWindowID();
        }
        CalculateAspectRatio();
        GUIDialogs.Initialize();
    }

    public static void RemoveAllWidgets()
    {
        // Replaces only the widget collection; the tooltip window ID and the ID counter stay as
        // they are.
        scale = new GarlavexScale();
    }

    public static void AddWidget(IGarlavexWidget widget)
    {
        scale.Add(widget);
    }

    public static void RemoveWidget(IGarlavexWidget widget)
    {
        scale.Remove(widget);
    }

    public static void UpdateGUI()
    {
        scale.UpdateGUI();
        TimedTooltip.CheckTooltip(tooltipWindowID);
        // Focus requests are applied after all windows have been drawn in this pass.
        GarlavexWindow.ApplyFocus();
    }

    public static void Update()
    {
        CalculateAspectRatio();
        GUIDialogs.Update();
        scale.Update();
    }

    public static Vector2 TranslateToGlobal(Vector2 localPoint)
    {
        Matrix4x4 matrix = GUI.matrix;
        // With the matrix at identity, GUIToScreenPoint ignores any GUI scaling; the old matrix is
        // restored before returning.
        GUI.matrix = Matrix4x4.identity;
        Vector2 result = GUIUtility.GUIToScreenPoint(localPoint);
        GUI.matrix = matrix;
        return result;
    }

    public static Rect TranslateToGlobal(Rect localRect)
    {
        Vector2 corner = new Vector2(localRect.x, localRect.y);
        corner = TranslateToGlobal(corner);
        // Only the corner is converted; width and height pass through unchanged.
        return new Rect(corner.x, corner.y, localRect.width, localRect.height);
    }

    public static int GetNewWindowID()
    {
        return nextWindowID++;
    }

    private static void CalculateAspectRatio()
    {
        float ratio = (float)Screen.width / Screen.height;
        // Ratios within 0.05 of 16:9 or 16:10 select a virtual width of 1280: 1920x1080 gives
        // 1280x720 and 1440x900 gives 1280x800, while 1280x1024 (ratio 1.25) falls through to
        // 1024x768.
        if (Math.Abs(ratio - 1.77777779f) < 0.05f)
        {
            aspectRatio = AspectRatio.A16_9;
            width = 1280f;
            height = 720f;
            return;
        }
        if (Math.Abs(ratio - 1.6f) < 0.05f)
        {
            aspectRatio = AspectRatio.A16_10;
            width = 1280f;
            height = 800f;
            return;
        }
        aspectRatio = AspectRatio.A4_3;
        width = 1024f;
        height = 768f;
    }
}
