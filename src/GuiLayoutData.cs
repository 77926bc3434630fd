/*
 * Serializable pair of a style name and a screen rectangle for laying out GUI.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiLayoutData
{
    public string Style;
    public Rect Position;
}
