using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How to use:
/// 
/// Add script to object
/// 
/// Set the list,
/// eg. SetList(List<string> l)
/// 
/// Set the style,
/// eg. SetSkin(GUISkin s)
/// 
/// Add the following line to your gui drawing function
/// 
/// DropDownList list = (DropDownList)gameObject.GetComponent("DropDownList");
/// int selection = list.DoGUI(new Rect(0,0,100,100));
/// 
/// The skin needs the styles "ClosedButton", "OpenButton" and "Item".
/// </summary>

public class DropDownList : MonoBehaviour {
    bool Open;
    List<string> ListItems = new List<string>();
    int Selection;
    GUISkin Skin;
    Rect Position;
    Rect WindowRect;
    /// <summary>
    /// Fallback row height; SetSkin replaces it with the Item style's line height.
    /// </summary>
    float LineHeight = 20.0f;

    public int DoGUI(Rect position) {
        if (ListItems.Count < 1) {
            throw new System.Exception("DropDown list is empty");
        }

        if (Skin == null) {
            throw new System.Exception("No skin set for DropDown");
        }

        Position = position;
        WindowRect.x = Position.x;
        WindowRect.y = Position.y;

        GUISkin oldSkin = GUI.skin;
        GUI.skin = Skin;

        if (Open) {
            // Each list's own id keeps two open lists from sharing one window.
            GUI.Window(GetInstanceID(), WindowRect, RenderWindow, GUIContent.none);
        } else {
            if (GUI.Button(Position, ListItems[Selection], "ClosedButton")) {
                Open = true;
            }
        }

        // The previous skin is restored so callers' later GUI is not drawn with this skin.
        GUI.skin = oldSkin;

        return Selection;
    }

    void RenderWindow(int id) {
        Rect rect = new Rect(0, 0, WindowRect.width, LineHeight);

        // The header row closes the list without changing the selection.
        if (GUI.Button(rect, ListItems[Selection], "OpenButton")) {
            Open = false;
        }

        for (int i = 0; i < ListItems.Count; i++) {
            // Items start one line below the header, which the window size counts too.
            rect.y += LineHeight;

            if (GUI.Button(rect, ListItems[i], "Item")) {
                Selection = i;
                Open = false;
            }
        }
    }

    /// <summary>
    /// Width is the widest item plus horizontal padding; height is one line for the header and one
    /// per item plus vertical padding. Skipped until both items and skin exist.
    /// </summary>
    void CalculateWindowSize() {
        if (ListItems.Count < 1 || Skin == null) {
            return;
        }

        float maxwidth = 0.0f, height = LineHeight;

        foreach (string s in ListItems) {
            GUIContent content = new GUIContent(s);

            float itemWidth = Skin.GetStyle("Item").CalcSize(content).x;
            if (itemWidth > maxwidth) {
                maxwidth = itemWidth;
            }

            height += LineHeight;
        }

        maxwidth += Skin.GetStyle("Item").padding.left;
        maxwidth += Skin.GetStyle("Item").padding.right;
        height += Skin.GetStyle("Item").padding.top;
        height += Skin.GetStyle("Item").padding.bottom;

        WindowRect.width = maxwidth;
        WindowRect.height = height;
    }

    public void AddItem(string item) {
        ListItems.Add(item);
        CalculateWindowSize();
    }

    public void SetList(List<string> list) {
        // Keeps the caller's list, so later changes to it show here without a size recalculation.
        ListItems = list;
        CalculateWindowSize();
    }

    public void SetSkin(GUISkin skin) {
        Skin = skin;
        // The skin must have an Item style before this is called.
        LineHeight = Skin.GetStyle("Item").lineHeight;

        CalculateWindowSize();
    }

    public string GetItem(int item) {
        return ListItems[item];
    }
}
