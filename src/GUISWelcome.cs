/*
 * Layout asset holding a logo and one button.
 */
using UnityEngine;

public class GUISWelcome : GUISBase {
	public GUIBaseSetup Logo;
	public GUIBaseSetup Button;
}
