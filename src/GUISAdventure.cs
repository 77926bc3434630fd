/*
 * Layout asset for the adventure screen, with side backgrounds, a back button, a titled window, a
 * scrolling list of level items and a right-hand level panel.
 */
using UnityEngine;

public class GUISAdventure : GUISBase {
	public GUIBaseSetup BackgroundLeft;
	public GUIBaseSetup BackgroundRight;
	public GUIBaseSetup BackButton;
	
	public GUIWindowSetup Window;
	public GUIBaseSetup Title;
	
	public GUIScrollViewSetup ScrollView;
	public GUILevelItemSetup ScrollViewItem;
	
	public GUILevelSetup RightPanel;
	/// <summary>
	/// The array starts with Profiles.TotalLevelCount slots.
	/// </summary>
	public GUILevelInfo[] LevelInfo = new GUILevelInfo[Profiles.TotalLevelCount];		
}

[System.Serializable]
public class GUIChapterSetup {
	public GUIBaseSetup Background;
	public GUIBaseSetup LevelButtonUnlocked;
	public GUIBaseSetup LevelButtonLocked;
}
