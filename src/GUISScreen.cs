/*
 * Layout asset holding exit, settings and buy buttons.
 */
using UnityEngine;

public class GUISScreen : GUISBase {
	public GUIBaseSetup ExitButton;
	public GUIBaseSetup SettingsButton;
	public GUIBaseSetup BuyButton;
}
