/*
 * Window widget that hosts child widgets inside a GUI.Window and passes Update and UpdateGUI on to
 * the enabled ones. Focus and send-to-back requests are stored in static fields and carried out
 * only when the manager calls ApplyFocus during a Layout event. So one request of each kind can be
 * pending at a time, and a later call replaces an earlier one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GarlavexWindow : BaseWidget
{
    public GUIContent TitleContent;
    public GUIStyle WindowStyle;
    public bool Movable;
    private int id;
    private List<IGarlavexWidget> widgets;

    private static bool setFocus = false;
    private static int windowToFocus;

    private static bool moveToBack = false;
    private static int windowToMoveToBack;

    public int ID
    {
        get
        {
            return id;
        }
    }

    public GarlavexWindow()
    {
        // IDs come from the shared manager counter, so they never collide with the tooltip
        // window's ID.
        id = GarlavexWidgetManager.GetNewWindowID();
        widgets = new List<IGarlavexWidget>();
        TitleContent = new GUIContent(string.Empty, TimedTooltip.TooltipSkip);
        Movable = false;
        WindowStyle = new GUIStyle();
    }

    public void AddWidget(IGarlavexWidget widget)
    {
        if (widget == null)
        {
            throw new ArgumentNullException("widget");
        }
        widgets.Add(widget);
    }

    public void RemoveWidget(IGarlavexWidget widget)
    {
        widgets.Remove(widget);
    }

    public void SetFocus()
    {
        setFocus = true;
        windowToFocus = id;
    }

    public void MoveToBack()
    {
	    moveToBack = true;
	    windowToMoveToBack = id;
    }

    public static void ApplyFocus()
    {
	    // Requests wait for a Layout event, and the send-to-back request runs first, so if both
	    // name the same window it ends up in front and focused.
	    if (Event.current.type != EventType.layout) {return;}

	    if (moveToBack)
	    {
	        GUI.BringWindowToBack(windowToMoveToBack);
	        moveToBack = false;
	    }

	    if (setFocus)
	    {
	        GUI.BringWindowToFront(windowToFocus);
	        GUI.FocusWindow(windowToFocus);
	        setFocus = false;
	    }
    }

    public override void Update()
    {
        // Iterates over a copy, so a child that adds or removes widgets during its update does not
        // break the enumeration.
        List<IGarlavexWidget> list = new List<IGarlavexWidget>(widgets);
        using (List<IGarlavexWidget>.Enumerator enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                IGarlavexWidget current = enumerator.Current;
                if (current.enabled)
                {
                    current.Update();
                }
            }
        }
    }

    public override void UpdateGUI()
    {
        if (WindowStyle != null)
        {
            // GUI.Window returns the rectangle after any drag, and assigning it through position
            // can raise PositionChanged on every pass.
            position = GUI.Window(id, position, new GUI.WindowFunction(WindowMethod), TitleContent, WindowStyle);
        }
        else
        {
            position = GUI.Window(id, position, new GUI.WindowFunction(WindowMethod), TitleContent);
        }
    }

    private void WindowMethod(int windowID)
    {
        List<IGarlavexWidget> list = new List<IGarlavexWidget>(widgets);
        using (List<IGarlavexWidget>.Enumerator enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                IGarlavexWidget current = enumerator.Current;
                if (current.enabled)
                {
                    current.UpdateGUI();
                }
            }
        }
        TimedTooltip.CheckTooltip(windowID);
        if (Movable)
        {
            // Without arguments, DragWindow makes the whole window act as the drag area.
            GUI.DragWindow();
        }
    }
}
