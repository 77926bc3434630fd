using UnityEngine;

/// <summary>
/// Test harness that draws skin boxes to check material look and size.
/// </summary>
public class GUIShipBuilder : MonoBehaviour
{
	public string content;
	public GUISkin skin;
	
	/// <summary> a 80x800 area used to draw the module material. A way to test the look and size of the material </summary>
	public Rect modulePos;
	
	/// <summary> a 800x100 area used to draw the toolbar and the like. A way to test the look and size of the material </summary>
	public Rect toolsPos;
	
	/// <summary> a 1024x768 area used to draw the background material. A way to test the look and size of the material </summary>
	public Rect backgroundPos;
		
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		// Order sets stacking: background first, then tools, then modules on top.
		GUI.Box(backgroundPos, content, "background");
		GUI.Box(toolsPos, content, "tools");
		GUI.Box(modulePos, content, "modules");	

	}
	
}
