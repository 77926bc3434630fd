/*
 * Declares an empty class with no members; none of the using aliases above are referenced in it.
 */
using UnityEngine;
using Rect = UnityEngine.Rect;
using Application = UnityEngine.Application;
using GUI = UnityEngine.GUI;
using GUILayout = UnityEngine.GUILayout;
using Color = UnityEngine.Color;
using GUISkin = UnityEngine.GUISkin;
using GUIStyle = UnityEngine.GUIStyle;
using Event = UnityEngine.Event;
using Screen = UnityEngine.Screen;
using MonoBehaviour = UnityEngine.MonoBehaviour;

public class NewMainMenuCodeBehind{
	}
