/*
 * A one-line text input: each GUI pass draws the field, filters what was typed, and stores it in
 * text, raising TextChanged only when the filtered result differs from the stored text.
 */
using UnityEngine;

public class GarlavexTextField : BaseWidget {
    public string text = string.Empty;
    public GUIStyle style;
    /// <summary>
    /// Zero or less means no limit.
    /// </summary>
    public int maxLength;
    public bool basicAlphaNumeric;
    public string controlName = string.Empty;

    // Events
    public event PropertyChangeEvent<string> TextChanged;

    public override void UpdateGUI() {
        // Named before drawing so GUI.FocusControl(controlName) can give this field keyboard focus.
        GUI.SetNextControlName(controlName);
        string result;
        if (style == null) {
            result = GUI.TextField(position, text);
        } else {
            result = GUI.TextField(position, text, style);
        }

        // Filtering after the draw keeps refused input out of text. For example, with maxLength 3,
        // typing "abcd" keeps "abc", and a refused character such as "ab!" falls back to "ab", so
        // no event fires.
        result = Filter(result);
        if (result != text) {
            text = result;
            if (TextChanged != null) {
                TextChanged(this, text);
            }
        }
    }

    string Filter(string value) {
        if (basicAlphaNumeric) {
            // Keeps only the ASCII letters and digits.
            System.Text.StringBuilder kept = new System.Text.StringBuilder();
            foreach (char c in value) {
                // The c < 128 test is needed because char.IsLetterOrDigit alone also accepts
                // letters and digits outside ASCII.
                if (c < 128 && char.IsLetterOrDigit(c)) {
                    kept.Append(c);
                }
            }
            value = kept.ToString();
        }
        if (maxLength > 0 && value.Length > maxLength) {
            value = value.Substring(0, maxLength);
        }
        return value;
    }
}
