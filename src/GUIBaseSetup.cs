/*
 * Serializable bundle of the position, content and skin style for one widget.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIBaseSetup
{
    public AspectRatioPosition Position;

    public GUIContent Content;

    public GUISkinStyle Style;
}
