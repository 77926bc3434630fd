using UnityEngine;

public class GarlavexSlider : BaseWidget {
    public float value;
    public float start;
    public float end;
    /// <summary>
    /// The size of the thumb; the value runs from start to end - size.
    /// </summary>
    public float size;
    public GUIStyle thumb;
    public GUIStyle slider;
    public bool isHorizontal = true;
    public int id;

    // Events
    public event PropertyChangeEvent<float> ValueChanged;

    public override void UpdateGUI() {
        float result = GUI.Slider(position, value, size, start, end, slider, thumb, isHorizontal, id);
        // The value is only reported when the user moved the thumb.
        if (result != value) {
            value = result;
            if (ValueChanged != null) {
                ValueChanged(this, value);
            }
        }
    }
}
