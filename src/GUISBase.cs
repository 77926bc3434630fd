/*
 * Empty ScriptableObject base for the screen layout assets, so one field can hold any screen.
 */
using UnityEngine;

public class GUISBase : ScriptableObject {
}
