/*
 * Draws two GUI windows, ids 0 and 1, each filled by WindowFunction with two buttons, and then
 * draws the same two buttons once more outside any window.
 */
using UnityEngine;

public class _WindowTest : MonoBehaviour
{
	
	private Rect windowRect1;
	private Rect windowRect2;
	
	void OnGUI()
	{
		windowRect1 = GUI.Window (0, windowRect1, WindowFunction, "My Window");
		windowRect2 = GUI.Window (1, windowRect2, WindowFunction, "My Window");
		WindowFunction(0);
	}
	
	void WindowFunction(int windowID)
	{
		Rect button1 = new Rect (10, 30, 50, 25);
		GUI.Button(button1,"Button 1");
		Rect button2 = new Rect (50, 30, 50, 25);
		GUI.Button(button2,"Button 2");
	}
}
