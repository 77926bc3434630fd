using System;
using UnityEngine;

/// <summary>
/// Reads GUI.tooltip and draws a styled window whose placement depends on a "type:position;text"
/// header.
/// </summary>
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
        // No tooltip while modules are selected or while tooltips are globally disabled.
        if (this.Controller.HasModulesSelected || GarlavexToolTip.Disable)
        {
            return;
        }
        string text = string.Empty;
        // Tooltips flagged by TimedTooltip are handled there, not here.
        if (GUI.tooltip != string.Empty && !TimedTooltip.IsGlobalTooltip(GUI.tooltip))
        {
            text = GUI.tooltip;
        }
        if (text == string.Empty)
        {
            return;
        }
        // Expects exactly one ';'; a tooltip with none leaves array[1] out of range, and more than
        // one throws.
        string[] array = text.Split(new char[]{';'});
        if (array.Length > 2)
        {
            throw new Exception("Invalid use of ';' in tooltip string");
        }
        string[] tooltipHeader = array[0].Split(new char[]{':'});
        // Everything after the ';' is the body, split further on '|' into heading and lines.
        string tooltipText = array[1];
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
        // Header number maps to TooltipType by declaration order: 0 Toolbar, 1 GridModule, 2
        // GUIModule.
        return (GarlavexToolTip.TooltipType)int.Parse(tooltipHeader[0]);
    }

    private Point GetPosition(string positionStr)
    {
        // Parses a Point printed as "(x, y)"; taking the first and last comma pieces tolerates any
        // middle parts.
        positionStr = positionStr.Trim(new char[]{'(', ')'});
        string[] array = positionStr.Split(new char[]{','});
        int x = int.Parse(array[0]);
        int y = int.Parse(array[array.Length - 1]);
        Point result = new Point(x, y);
        return result;
    }

    private void ShowToolbarTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point guiposition = Cursor.GUIPosition;
        // Shifts 16 units below the cursor so the window does not sit under the pointer.
        guiposition.y += 16;
        this.ShowTooltipWindow(guiposition, this.TooltipToolbar, tooltipText);
    }

    private void ShowGridModuleTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point position = this.GetPosition(tooltipHeader[1]);
        Vector3 worldPosition = this.Grid.GetWorldPosition(position);
        // Offsets one world unit so the window appears beside the grid cell rather than on it.
        worldPosition += new Vector3(1f, 1f);
        Point point = new Point(Camera.main.WorldToScreenPoint(worldPosition));
        // Screen space has y up while GUI space has y down, so y is flipped.
        point.y = Screen.height - point.y;
        // Rescales screen pixels into the virtual layout size, e.g. x 960 on a 1920 wide screen
        // becomes 640 in a 1280 layout.
        point.x = (int)((float)point.x / (float)Screen.width * GarlavexWidgetManager.Width);
        point.y = (int)((float)point.y / (float)Screen.height * GarlavexWidgetManager.Height);
        this.ShowTooltipWindow(point, this.TooltipGridModules, tooltipText);
    }

    private void ShowGUIModuleTooltip(string[] tooltipHeader, string tooltipText)
    {
        Point windowPosition = this.GetPosition(tooltipHeader[1]);
        this.ShowTooltipWindow(windowPosition, this.TooltipGUIModules, tooltipText);
    }

    private void ShowTooltipWindow(Point windowPosition, TooltipSettings settings, string tooltipText)
    {
        Rect screenRect = new Rect((float)windowPosition.x, (float)windowPosition.y, (float)settings.WindowWidth, (float)settings.WindowHeight);
        GUI.BeginGroup(screenRect);
        screenRect.x = 0f;
        screenRect.y = 0f;
        GUI.Box(screenRect, GUIContent.none, settings.WindowStyle);
        // The first '|' piece uses HeadingStyle and the rest TextStyle, stacked by their measured
        // heights.
        string[] array = tooltipText.Split(new char[]{'|'});
        float num = 0f;
        GUIStyle gUIStyle = settings.HeadingStyle;
        for (int i = 0; i < array.Length; i++)
        {
            float num2 = gUIStyle.CalcHeight(new GUIContent(array[i]), (float)settings.WindowWidth);
            Rect position = new Rect(0f, num, (float)settings.WindowWidth, num2);
            GUI.Label(position, array[i], gUIStyle);
            num += num2;
            gUIStyle = settings.TextStyle;
        }
        GUI.EndGroup();
    }
}
