/*
 * Draws the tooltip window for the current GUI.tooltip string, which carries a header with the
 * tooltip kind and its anchor, then a ';', then the text. ShowTooltip parses the header and picks
 * one of three placements: under the cursor, beside a grid cell projected from world space, or at
 * a point given in GUI coordinates. Each placement ends in ShowTooltipWindow, which draws the
 * '|'-separated lines in a box. Nothing is drawn while modules are selected or while the static
 * Disable is set.
 */
using System;
using UnityEngine;

public class GarlavexToolTip : BaseWidget
{
    private enum TooltipType
    {
        Toolbar,
        GridModule,
        GUIModule
    }

    public ShipBuilderController Controller;
    public ShipBuilderGrid Grid;
    public TooltipSettings TooltipGridModules;
    public TooltipSettings TooltipGUIModules;
    public TooltipSettings TooltipToolbar;
    public static bool Disable = false;

    public override void UpdateGUI(){
		ShowTooltip();
	}
	
	private void ShowTooltip(){
        if (this.Controller.HasModulesSelected || GarlavexToolTip.Disable)
        {
            return;
        }
        string tooltip = string.Empty;
        // Tooltips that TimedTooltip treats as global are left to it and are not drawn here.
        if (GUI.tooltip != string.Empty && !TimedTooltip.IsGlobalTooltip(GUI.tooltip))
        {
            tooltip = GUI.tooltip;
        }
        if (tooltip == string.Empty)
        {
            return;
        }
        // Expects exactly one ';'; a tooltip with none leaves parts[1] out of range, and more than
        // one throws.
        string[] parts = tooltip.Split(new char[]{';'});
        if (parts.Length > 2)
        {
            throw new Exception("Invalid use of ';' in tooltip string");
        }
        string[] tooltipHeader = parts[0].Split(new char[]{':'});
        string tooltipText = parts[1];
        GarlavexToolTip.TooltipType tooltipType = this.GetTooltipType(tooltipHeader);
        switch (tooltipType)
        {
        case GarlavexToolTip.TooltipType.Toolbar:
            this.ShowToolbarTooltip(tooltipHeader, tooltipText);
            return;
        case GarlavexToolTip.TooltipType.GridModule:
            this.ShowGridModuleTooltip(tooltipHeader, tooltipText);
            return;
        case GarlavexToolTip.TooltipType.GUIModule:
            this.ShowGUIModuleTooltip(tooltipHeader, tooltipText);
            return;
        default:
            throw new Exception("Invalid tool tip type in header");
        }
    }

    private GarlavexToolTip.TooltipType GetTooltipType(string[] tooltipHeader)
    {
        // The first header field is the enum number (0 toolbar, 1 grid module, 2 GUI module); any
        // other number reaches the default case and throws.
        return (GarlavexToolTip.TooltipType)int.Parse(tooltipHeader[0]);
    }

    private Point GetPosition(string positionStr)
    {
        positionStr = positionStr.Trim(new char[]{'(', ')'});
        string[] coordinates = positionStr.Split(new char[]{','});
        int x = int.Parse(coordinates[0]);
        // Takes the first and last comma fields, so '(3, 5)' yields 3 and 5; int.Parse accepts the
        // leading space.
        int y = int.Parse(coordinates[coordinates.Length - 1]);
        return new Point(x, y);
    }

    private void ShowToolbarTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point guiposition = Cursor.GUIPosition;
        // The toolbar header's position is not used; the window opens 16 units below the cursor.
        guiposition.y += 16;
        this.ShowTooltipWindow(guiposition, this.TooltipToolbar, tooltipText);
    }

    private void ShowGridModuleTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point gridPosition = this.GetPosition(tooltipHeader[1]);
        Vector3 worldPosition = this.Grid.GetWorldPosition(gridPosition);
        worldPosition += new Vector3(1f, 1f);
        Point point = new Point(Camera.main.WorldToScreenPoint(worldPosition));
        // Screen y grows upward and GUI y grows downward, and the result is then scaled to the
        // virtual size. On a 1920x1080 screen with a 1280x720 virtual size, screen point (960,
        // 300) becomes (960, 780) and then (640, 520).
        point.y = Screen.height - point.y;
        point.x = (int)((float)point.x / Screen.width * GarlavexWidgetManager.Width);
        point.y = (int)((float)point.y / Screen.height * GarlavexWidgetManager.Height);
        this.ShowTooltipWindow(point, this.TooltipGridModules, tooltipText);
    }

    private void ShowGUIModuleTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point windowPosition = this.GetPosition(tooltipHeader[1]);
        this.ShowTooltipWindow(windowPosition, this.TooltipGUIModules, tooltipText);
    }

    private void ShowTooltipWindow(Point windowPosition, TooltipSettings settings, string tooltipText)
    {
        Rect screenRect = new Rect(windowPosition.x, windowPosition.y, settings.WindowWidth, settings.WindowHeight);
        GUI.BeginGroup(screenRect);
        // Inside the group, coordinates are relative to its corner, so the box is drawn at the
        // origin.
        screenRect.x = 0f;
        screenRect.y = 0f;
        GUI.Box(screenRect, GUIContent.none, settings.WindowStyle);
        string[] lines = tooltipText.Split(new char[]{'|'});
        float lineY = 0f;
        // Only the first line uses the heading style, because the loop switches to the text style
        // after it. So 'Cabin|Mass 3' gives a heading and one text line, each as tall as
        // CalcHeight reports when wrapped to the window width.
        GUIStyle lineStyle = settings.HeadingStyle;
        for (int i = 0; i < lines.Length; i++)
        {
            float lineHeight = lineStyle.CalcHeight(new GUIContent(lines[i]), settings.WindowWidth);
            Rect lineRect = new Rect(0f, lineY, settings.WindowWidth, lineHeight);
            GUI.Label(lineRect, lines[i], lineStyle);
            lineY += lineHeight;
            lineStyle = settings.TextStyle;
        }
        GUI.EndGroup();
    }
}
