/*
 * Layout asset for the quit dialog, with a window, message text and OK and Cancel buttons.
 */
using UnityEngine;

public class GUISQuit : GUISBase {
	public GUIWindowSetup Window;
	public GUIBaseSetup Text;
	public GUIBaseSetup OKButton;
	public GUIBaseSetup CancelButton;
}
