/*
 * Layout asset for a pause confirmation, with a frame and OK and Cancel buttons.
 */
using UnityEngine;

public class GUISPauseConfirm : GUISBase {
	public GUIBaseSetup Frame;
	public GUIBaseSetup OkButton;
	public GUIBaseSetup CancelButton;
}
