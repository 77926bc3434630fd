/*
 * Wraps GUI.Toolbar over a list of contents, raises SelectedIndexChanged when the GUI pass reports
 * a change, and then stores the returned index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GarlavexToolbar : BaseWidget
{
    private ToolbarEvent selectedIndexChanged;

    public GUIStyle style;

    public List<GUIContent> contents = new List<GUIContent>();
    public int selectedIndex;

    public event ToolbarEvent SelectedIndexChanged
    {
        add
        {
            selectedIndexChanged = (ToolbarEvent)Delegate.Combine(selectedIndexChanged, value);
        }
        remove
        {
            selectedIndexChanged = (ToolbarEvent)Delegate.Remove(selectedIndexChanged, value);
        }
    }

    public override void UpdateGUI()
    {
        GUIContent[] items = contents.ToArray();
        int selected = Toolbar(items);
        if (GUI.changed)
        {
            // Handlers run before selectedIndex is updated, so they receive the new index as the
            // argument while the field still holds the old one.
            SendEvent(selectedIndexChanged, selected);
        }
        selectedIndex = selected;
    }

    private int Toolbar(GUIContent[] contents)
    {
        int result;
        // A null style falls back to the current skin's toolbar style.
        if (style == null)
        {
            result = GUI.Toolbar(position, selectedIndex, contents);
        }
        else
        {
            result = GUI.Toolbar(position, selectedIndex, contents, style);
        }
        return result;
    }

    private void SendEvent(ToolbarEvent e, int selected)
    {
        if (e != null)
        {
            e(this, selected);
        }
    }
}
