/*
 * Layout asset for the settings window: profile, cancel and save buttons, sound and music sliders,
 * discrete graphics and screen sliders each paired with a label that displays its result, a
 * fullscreen checkbox, and settings and profiles section labels.
 */
using UnityEngine;

public class GUISSettings : GUISBase {
	public GUIBaseSetup BackButton;
	
	public GUIWindowSetup Window;
	
	public GUIBaseSetup ProfileButton;
		
	public GUIBaseSetup CancelButton;
	public GUIBaseSetup SaveButton;
		
	public GUIBaseSetup SoundLabel;
	public GUISliderSetup SoundSlider;		
	public GUIBaseSetup MusicLabel;
	public GUISliderSetup MusicSlider;	
	
	public GUIBaseSetup GraphicsLabel;
	public GUIDiscreteSliderSetup GraphicsSlider;
	public GUIBaseSetup GraphicsResult; //Displays result of GraphicsSlider
	
	public GUIBaseSetup ScreenLabel;
	public GUIDiscreteSliderSetup ScreenSlider;
	public GUIBaseSetup ScreenResult; //Displays result of ScreenSlider	
	
	public GUIBaseSetup FullscreenLabel;
	public GUIBaseSetup FullscreenCheckbox;
	
	public GUIBaseSetup SettingsLabel;
	public GUIBaseSetup ProfilesLabel;
}
