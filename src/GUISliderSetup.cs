using System;

/// <summary> Setup information class used in the GUIData </summary>
[Serializable]
public class GUISliderSetup
{
    /// <summary> The position of the widget </summary>
    public AspectRatioPosition Position;
    /// <summary> The skin style of the thumb </summary>
    public GUISkinStyle ThumbStyle;
    /// <summary> The skin style of the slider background </summary>
    public GUISkinStyle SliderStyle;
    /// <summary> The size of the thumb </summary>
    public float Size;
    /// <summary> The start value </summary>
    public float Start;
    /// <summary> The end value </summary>
    public float End;
    /// <summary> Is the slider horizontal </summary>
    public bool Horizontal = true;
    /// <summary> The value of the slider </summary>
    public float Value;
    /// <summary>
    /// Identifier of the slider setup.
    /// </summary>
    public int Id;
}
