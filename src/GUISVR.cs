/*
 * Layout asset for a level browser: a titled window, a scrolling level list over a background, an
 * info area with title, description and stats, and back, browse-ship and play buttons.
 */
using UnityEngine;

public class GUISVR : GUISBase {
	public GUIWindowSetup Window;
	public GUIBaseSetup Title;
	
	public GUIBaseSetup LevelListBackground;
	public GUIScrollViewSetup LevelList;	

	public GUIBaseSetup LevelInfoBackground;
	public GUIBaseSetup LevelInfoTitle;
	public GUIBaseSetup LevelInfoDescription;
	public GUIBaseSetup LevelInfoStatsText;
	public GUIBaseSetup LevelInfoStatsData;
	
	public GUIBaseSetup BackButton;
	public GUIBaseSetup BrowseShipButton;
	public GUIBaseSetup PlayButton;
}
