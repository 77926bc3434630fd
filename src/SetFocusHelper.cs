/*
 * On each GUI pass, focuses the named control when the name is non-empty, and the window when its
 * id is zero or more, optionally raising it.
 */
using UnityEngine;

public class SetFocusHelper : BaseWidget
{
	public string TargetControl = string.Empty;

	public int TargetWindow = -1;

	public bool BringWindowToFront = true;

    public override void UpdateGUI()
	{
		if (this.TargetControl != string.Empty)
		{
			GUI.FocusControl(this.TargetControl);
		}
		if (this.TargetWindow >= 0)
		{
			GUI.FocusWindow(this.TargetWindow);
			if (this.BringWindowToFront)
			{
				GUI.BringWindowToFront(this.TargetWindow);
			}
		}
	}
}
