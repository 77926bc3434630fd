using UnityEngine;

public class GarlavexDiscreteSlider : BaseWidget {
    public int value;
    public int start;
    public int end;
    /// <summary>
    /// The size of the thumb; the value runs from start to end - size.
    /// </summary>
    public int size;
    public GUIStyle thumb;
    public GUIStyle slider;
    public bool isHorizontal = true;
    public int id;

    // Events
    public event PropertyChangeEvent<int> ValueChanged;

    public override void UpdateGUI() {
        // The thumb snaps to the nearest whole step.
        int result = Mathf.RoundToInt(GUI.Slider(position, value, size, start, end, slider, thumb, isHorizontal, id));
        if (result != value) {
            value = result;
            if (ValueChanged != null) {
                ValueChanged(this, value);
            }
        }
    }
}
