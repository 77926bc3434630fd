/*
 * Serializable layout data for a level's detail panel: name, description and preview, par labels,
 * gold and silver medal textures with row offset and paddings, a timer checkbox, and play and
 * ship-select buttons. GUILevelItemSetup extends GUIBaseSetup with disabled and overlay styles for
 * list items, and GUILevelInfo holds each level's text and preview image.
 */
using UnityEngine;

[System.Serializable]
public class GUIMedals {
	public Texture GoldMedal;
	public Texture SilverMedal;
	
	public float RowOffset;
	
	public float GoldSilverPaddingX;
	public float GoldSilverPaddingY;

	public float AwardedPaddingX;
	public float AwardedPaddingY;
}


[System.Serializable]
public class GUILevelSetup {
	//Overall
	public AspectRatioPosition Rect;

	//Level Info
	public GUIBaseSetup NameLabel;
	public GUIBaseSetup DescriptionLabel;
	public GUIBaseSetup PreviewImage;

	//Par
	public GUIBaseSetup PartsLabel;
	public GUIBaseSetup TimeLabelText;
	public GUIBaseSetup TimeLabelNumbers;	
	public GUIMedals Medals;

	//Credit Earned
	public GUIBaseSetup TimerCheckbox;

	//Buttons
	public GUIBaseSetup PlayButton;
	public GUIBaseSetup SelectShipButton;
}

[System.Serializable]
public class GUILevelItemSetup : GUIBaseSetup {
	public GUISkinStyle DisabledStyle;
	public GUISkinStyle OverlayStyle;
}

[System.Serializable]
public class GUILevelInfo {
	public string Name = "Chapter X";
	public string Description = "This is the same test as is displayed in the level intro.";
	public Texture2D Preview;
}
