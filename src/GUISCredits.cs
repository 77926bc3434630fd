/*
 * Layout asset for the credits screen, with a back button and the credits block.
 */
using UnityEngine;

public class GUISCredits : GUISBase {
	public GUIBaseSetup BackButton;
	public GUIBaseSetup Credits;
}
