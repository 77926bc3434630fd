/*
 * Runs the main menu as a state machine: SetState stores a MenuState and starts a camera move
 * toward a named locator object in the scene. Update advances that move and a full-screen fade
 * each frame, and OnGUI draws the panel for the current state with the fade overlay on top.
 * Buttons switch panels through SetState, GotoLevel fades out and then loads a level, and
 * EnterShipBuilder hands control to the ShipBuilder until its BuildingDone callback runs. While
 * inShipBuilder is set, Update and OnGUI skip all menu work but still drive GarlavexWidgetManager.
 * InitializeAdventure must run before the Adventure panel is drawn, because that panel reads
 * mChapters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu ("Menu/Main Menu")]
public class MainMenu : MonoBehaviour
{
	public Texture2D mTextureLogo;
	public Texture2D mAdventureBG;
	public Texture2D mCredits;
	public Texture2D mSettingsIcon;
	public GUISkin mMenuSkin;
	public ShipBuilder mShipBuilder;
	public GUISkin mShipBuilderSkin;
	public GUISkin mDropDownSkin;

	/// <summary>
	/// True while the camera moves from the start pose to the end pose; Update clears it once
	/// mTransitionTimer reaches 1.
	/// </summary>
	bool mInTransition = false;
	Vector3 mTransitionStartPos;
	Vector3 mTransitionEndPos;
	Quaternion mTransitionStartRot;
	Quaternion mTransitionEndRot;
	/// <summary>
	/// Interpolation parameter, 0 to 1, for the camera Lerp and Slerp; it also sets the alpha of
	/// the panel.
	/// </summary>
	float mTransitionTimer = 0;
	public float mTransitionTime = 2;

	/// <summary>
	/// Its alpha goes into GUI.color so the panel fades in as the camera moves; SetState resets the
	/// alpha to 0.
	/// </summary>
	Color mTransitionColor = Color.white;

	/// <summary>
	/// In slow mode the timer follows SmoothDamp, with mTransitionSlowTime as the smoothing time
	/// and mTransitionSlowSpeed as its velocity state.
	/// </summary>
	bool mTransitionSlow = false;
	public float mTransitionSlowTime = 3;
	float mTransitionSlowSpeed = 0;

	/// <summary>
	/// mFadeColor is drawn over the whole screen with mScreenFade; a full fade takes mFadeTime
	/// seconds.
	/// </summary>
	bool mFadeOut = false;
	bool mFadeIn = false;
	Color mFadeColor;
	public Texture2D mScreenFade;
	float mFadeTime = 1;

	/// <summary>
	/// One level entry on the Adventure panel; LevelIndex is the scene index that GotoLevel passes
	/// to Application.LoadLevel.
	/// </summary>
	struct LevelButton
	{
		public Texture2D Thumbnail;
		public string Name;
		public string Description;
		public bool Locked;
		public int LevelIndex;
	}

	/// <summary>
	/// The outer list holds chapters and each inner list holds that chapter's levels;
	/// InitializeAdventure fills it.
	/// </summary>
	List<List<LevelButton> > mChapters;
	Color mLockedColor;
	public Texture2D mLockedLevel;
	Color mDefaultColor;

	public enum MenuState
	{
		Splash,
		MainTransition,
		Main,
		Credits,
		Adventure,
		ShipBuilder,
		ShipBrowser,
		Settings
	};

	MenuState mState = MenuState.Splash;

    /// <summary>
    /// Both rects are computed once, from the screen size when the component is created. MenuSplash
    /// and MenuShipBuilder recompute mButton's position on each draw, but mBackButton keeps its
    /// first position.
    /// </summary>
    Rect mBackButton = new Rect(20, Screen.height - 70, 120, 50);
    Rect mButton = new Rect(Screen.width / 2 - 120 / 2, Screen.height * 0.7f, 120, 50);

	/// <summary>
	/// Set by "Quit Game" so that the splash panel offers "Play More!" and "Really Quit" instead of
	/// "Start Game".
	/// </summary>
	bool mUserQuit = false;
	int mNextLevel;
	Vector2 mScrollPosition;

	/// <summary>
	/// Resets the widget manager, wires the save/load dialog callbacks and fills the settings
	/// option lists before Start runs.
	/// </summary>
	void Awake ()
	{
		GarlavexWidgetManager.Initialize ();
		GarlavexWidgetManager.RemoveAllWidgets ();

		inShipBuilder = false;
		saveLoadDialog = new SaveLoadDialog();
		saveLoadDialog.OnCanceled += LoadShipCancelled;
		saveLoadDialog.OnShipLoaded += EnterShipBuilder;

		// Setup Settings
		mQualityDropdown = gameObject.AddComponent<DropDownList>();
		mQualityDropdown.SetSkin(mDropDownSkin);
		mQualityDropdown.AddItem("Fastest");
		mQualityDropdown.AddItem("Fast");
		mQualityDropdown.AddItem("Simple");
		mQualityDropdown.AddItem("Good");
		mQualityDropdown.AddItem("Beautiful");
		mQualityDropdown.AddItem("Fantastic");

		mResolutionDropdown = gameObject.AddComponent<DropDownList>();
		mResolutionDropdown.SetSkin(mDropDownSkin);
		mResolutionDropdown.AddItem("800*600");
		mResolutionDropdown.AddItem("1024*768");
		mResolutionDropdown.AddItem("1400*900");
		mResolutionDropdown.AddItem("1680*1050");

		// This must match one entry of qualityOptions exactly, because DiscreteHorizontalSlider
		// finds its position with IndexOf.
		qualitySetting = "Good";
		qualityOptions.Add("Fastest");
		qualityOptions.Add("Fast");
		qualityOptions.Add("Simple");
		qualityOptions.Add("Good");
		qualityOptions.Add("Beautiful");
		qualityOptions.Add("Fantastic");

		// This matches the spaced strings in resolutionOptions, not the dropdown items written
		// without spaces.
		resolutionSetting = "1024 * 768";
		resolutionOptions.Add("800 * 600");
		resolutionOptions.Add("1024 * 768");
		resolutionOptions.Add("1400 * 900");
		resolutionOptions.Add("1680 * 1050");
	}

	/// <summary>
	/// Profiles must be initialized before any panel checks SelectedProfile; the first move to the
	/// splash locator uses the slow mode.
	/// </summary>
	public void Start ()
	{
		Profiles.Initialize ();
		FadeIn ();
		SetState (MenuState.Splash, true);
	}

	public void Update ()
	{
		GarlavexWidgetManager.Update ();

		// While the builder is active, menu transitions and fades stay frozen where they are.
		if (inShipBuilder) {
			return;
		}

		if (mInTransition) {
			if (mTransitionTimer < 1) {
				if (mTransitionSlow) {
					// The target 1.01 lies just above 1, so the timer, which only approaches its
					// target, actually crosses 1 and ends the move. Alpha equals t/2 + 0.6, so it
					// starts at 0.6 and reaches 1 at t = 0.8.
					mTransitionTimer = Mathf.SmoothDamp (mTransitionTimer, 1.01f, ref 	mTransitionSlowSpeed, mTransitionSlowTime);
					mTransitionColor.a = mTransitionTimer / 2 + 0.6f;
				}
				else {
					// This is linear: with mTransitionTime = 2 at 60 fps, each frame adds about
					// 0.0083, so the move takes 2 seconds.
					mTransitionTimer += Time.deltaTime / mTransitionTime;
					mTransitionColor.a = mTransitionTimer;
				}
				Camera.mainCamera.transform.position = Vector3.Lerp (mTransitionStartPos, mTransitionEndPos, mTransitionTimer);
				Camera.mainCamera.transform.rotation = Quaternion.Slerp (mTransitionStartRot, mTransitionEndRot, mTransitionTimer);
			}
			else {
				// The move is finished; the camera keeps the pose set on the last frame.
				mTransitionTimer = 0;
				mInTransition = false;
				mTransitionSlowSpeed = 0f;
			}
		}

		// Fading out wins over fading in; the queued level loads as soon as the overlay is fully
		// opaque.
		if (mFadeOut) {
			mFadeColor.a += Time.deltaTime / mFadeTime;
			
			if (mFadeColor.a >= 1) {
				Application.LoadLevel (mNextLevel);
			}
		}
		else if (mFadeIn) {
			mFadeColor.a -= Time.deltaTime / mFadeTime;
			
			if (mFadeColor.a <= 0) {
				mFadeIn = false;
			}
		}
	}

	/// <summary>
	/// The fade starts fully opaque and Update lowers the alpha to 0.
	/// </summary>
	public void FadeIn ()
	{
		mFadeOut = false;
		mFadeIn = true;
		mFadeColor.a = 1.0f;
	}

	public void FadeOut ()
	{
		mFadeOut = true;
		mFadeIn = false;
		mFadeColor.a = 0f;
	}

	/// <summary>
	/// The load is deferred: Update calls Application.LoadLevel once the fade-out completes.
	/// </summary>
	public void GotoLevel (int levelIndex)
	{
		mNextLevel = levelIndex;
		FadeOut ();
	}

	/// <summary>
	/// The setter changes the state without starting a camera move.
	/// </summary>
	public MenuState CurrentState {
		get { return mState; }
		set { mState = value; }
	}

	/// <summary>
	/// The start pose is the camera's current pose, so a new state set during a move continues
	/// smoothly from where the camera is. If no locator is found, the end pose keeps its previous
	/// value. mTransitionSlow is reset here, so the two-argument overload must set it afterwards.
	/// </summary>
	public void SetState (MenuState state)
	{
		mState = state;
		mInTransition = true;
		mTransitionStartPos = Camera.mainCamera.transform.position;
		mTransitionStartRot = Camera.mainCamera.transform.rotation;
		mTransitionTimer = 0;

		GameObject targetStateObject = null;

		switch (mState) {
		case MenuState.Splash:
			targetStateObject = GameObject.Find ("LocatorSplash");
			break;
		// MainTransition shares the Main locator and, in OnGUI, the Main panel.
		case MenuState.MainTransition:
		case MenuState.Main:
			targetStateObject = GameObject.Find ("LocatorMain");
			break;
		case MenuState.Adventure:
			targetStateObject = GameObject.Find ("LocatorAdventure");
			break;
		case MenuState.ShipBuilder:
			targetStateObject = GameObject.Find ("LocatorShipBuilder");
			break;
		case MenuState.Credits:
			targetStateObject = GameObject.Find ("LocatorCredits");
			break;
		case MenuState.ShipBrowser:
			targetStateObject = GameObject.Find ("LocatorBrowseShips");
			// Unlimited modules stay on until MenuBrowser's back button or LoadShipCancelled turns
			// them off.
			Profiles.ModuleTracker.UnlimitedModules = true;
			Debug.Log ("Code should no longer reach here!");
			break;
		case MenuState.Settings:
			targetStateObject = GameObject.Find ("LocatorSettings");
			break;
		}

		if (targetStateObject != null) {
			mTransitionEndPos = targetStateObject.transform.position;
			mTransitionEndRot = targetStateObject.transform.rotation;
		}

		mTransitionColor.a = 0;
		mTransitionSlow = false;
    }

    public void SetState(MenuState state, bool slow)
    {
        // The order matters: SetState clears mTransitionSlow, so the flag is set after the call.
        SetState(state);
        mTransitionSlow = slow;
    }

	/// <summary>
	/// The fade overlay is drawn after the panel so it covers it. The widget manager draws even
	/// while the ship builder is open.
	/// </summary>
	public void OnGUI ()
	{
		if (!inShipBuilder) {
			GUI.skin = mMenuSkin;
			GUI.color = mTransitionColor;
			
			switch (mState) {
			case MenuState.Splash:
				MenuSplash ();
				break;
			case MenuState.MainTransition:
			case MenuState.Main:
				MenuMain ();
				break;
			case MenuState.Adventure:
				MenuAdventure ();
				break;
			case MenuState.ShipBuilder:
				MenuShipBuilder ();
				break;
			case MenuState.Credits:
				MenuCredits ();
				break;
			case MenuState.ShipBrowser:
				MenuBrowser ();
				break;
			case MenuState.Settings:
				MenuSettings ();
				break;
			}
			
			if (mFadeIn || mFadeOut) {
				GUI.color = mFadeColor;
				Rect FadeArea = new Rect (0, 0, Screen.width, Screen.height);
				GUI.DrawTexture (FadeArea, mScreenFade);
			}
			
			Cursor.Visible = true;
		}

		GarlavexWidgetManager.UpdateGUI ();
	}

	void MenuMain ()
	{
		// Goes back to the splash screen, which then asks for confirmation because of mUserQuit.
		if (GUI.Button (mBackButton, "Quit Game")) {
			if (GUIDialogs.CreateDialog.InUse) {
				GUIDialogs.CreateDialog.Hide ();
			}
			SetState (MenuState.Splash);
			mUserQuit = true;
		}

		Rect SettingsIconRect = new Rect (Screen.width - 70, Screen.height - 70, 60, 60);
		if (GUI.Button (SettingsIconRect, mSettingsIcon, "SettingsIcon")) {
			SetState (MenuState.Settings);
		}
	}

	void MenuSplash ()
	{
		// mButton is shared and moved downward during a draw, so it is re-centered at the start of
		// each pass.
		mButton.x = Screen.width / 2 - mButton.width / 2;
		mButton.y = Screen.height * 0.7f;

		if (mUserQuit) {
			if (GUI.Button (mButton, "Play More!")) {
				EnterMainMenu ();
			}
			mButton.y += mButton.height;
			if (GUI.Button (mButton, "Really Quit")) {
				Application.Quit ();
			}
		} else {
			if (GUI.Button (mButton, "Start Game")) {
				EnterMainMenu ();
			}

			Rect TitleDisplay = new Rect (Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.4f);
			GUI.DrawTexture (TitleDisplay, mTextureLogo, ScaleMode.ScaleToFit);
		}
	}

	/// <summary>
	/// With no profile selected, it shows the create-profile dialog and uses MainTransition, which
	/// looks the same as Main. ProfileCreated then moves to Main whatever the dialog's result.
	/// </summary>
	void EnterMainMenu ()
	{
		if (Profiles.SelectedProfile == null) {
			GUIDialogs.CreateDialog.ShowCreate (ProfileCreated, false);
			SetState (MenuState.MainTransition);
		} else {
			SetState (MenuState.Main);
		}
	}

	void ProfileCreated (bool result)
	{
		SetState (MenuState.Main);
	}

	/// <summary>
	/// The panel covers 80% of the screen, centred. For a 1000x800 screen: width 800, height 640,
	/// start (100, 80). Chapter row i starts at y = 80 + 128 + i*256. Buttons are 120 square and
	/// each step right by 120 + 24.
	/// </summary>
	void MenuAdventure ()
	{
		float AdventureWidth = Screen.width * 0.8f;
		float AdventureHeight = Screen.height * 0.8f;

		float AdventureStartX = Screen.width / 2 - AdventureWidth / 2;
		float AdventureStartY = Screen.height / 2 - AdventureHeight / 2;

		Rect AdventureBackground = new Rect (AdventureStartX, AdventureStartY, AdventureWidth, AdventureHeight);
		GUI.Box (AdventureBackground, "Adventure");

		// The viewport starts 100 below the panel's top; the content is 1.2 times the panel
		// height, so the rows lower down can be scrolled into view.
		mScrollPosition = GUI.BeginScrollView (new Rect (AdventureStartX, AdventureStartY + 100, AdventureWidth - 20, AdventureHeight - 120), mScrollPosition, new Rect (AdventureStartX + 10, AdventureStartY + 70, AdventureWidth - 40, AdventureHeight * 1.2f));

		for (int i = 0; i < mChapters.Count; ++i) {	

			Rect SectionRect = new Rect (AdventureStartX + AdventureWidth * 0.05f, AdventureStartY + AdventureHeight * (0.2f) + i * 0.4f * AdventureHeight, AdventureWidth * 0.9f, AdventureWidth * 0.175f);
			GUI.Box (SectionRect, "Chapter " + (i + 1), "ChapterBox");

			Rect ButtonRect = new Rect (AdventureStartX + AdventureWidth * 0.065f, AdventureStartY + AdventureHeight * (0.22f) + i * 0.4f * AdventureHeight, AdventureWidth * 0.15f, AdventureWidth * 0.15f);

			for (int j = 0; j < mChapters[i].Count; ++j) {
				if (GUI.Button (ButtonRect, new GUIContent (mChapters [i] [j].Name, mChapters [i] [j].Thumbnail, mChapters [i] [j].Description))) {
					// A click on a locked level does nothing.
					if (false == mChapters [i] [j].Locked) {
						GotoLevel (mChapters [i] [j].LevelIndex);
					}
				}
				// The lock overlay is drawn after the button so it covers it; the lock icon sits
				// at its native size in the bottom-right corner.
				if (mChapters [i] [j].Locked) {
					GUI.Box (ButtonRect, new GUIContent (), "LockedLevel");
					Rect lockRect = ButtonRect;
					lockRect.height = mLockedLevel.height;
					lockRect.width = mLockedLevel.width;
					lockRect.x += ButtonRect.width - mLockedLevel.width;
					lockRect.y += ButtonRect.height - mLockedLevel.height;
					GUI.DrawTexture (lockRect, mLockedLevel);
				}
				ButtonRect.x += ButtonRect.width + AdventureWidth * 0.03f;
			}
		}
		
		GUI.EndScrollView ();
		
		if (GUI.Button (mBackButton, "Go back")) {
			SetState (MenuState.Main);
		}
	}

	void MenuShipBuilder ()
	{
		mButton.x = Screen.width / 2 - mButton.width / 2;
		mButton.y = Screen.height * 0.4f;
		if (GUI.Button (mButton, "Build A Ship")) {
			// Enters the builder with no blueprint; the save/load dialog calls the same method
			// with a loaded ship.
			EnterShipBuilder (null);
		}

		mButton.y += mButton.height;
		if (GUI.Button (mButton, "Browse Ships")) {
			SetState (MenuState.ShipBrowser);
		}
		
		if (GUI.Button (mBackButton, "Go back")) {
			SetState (MenuState.Main);
		}
	}

	/// <summary>
	/// The background is rendered from the menu camera before building starts; BuildingDone is the
	/// callback that brings control back.
	/// </summary>
	void EnterShipBuilder (ShipBlueprint blueprint)
	{
        inShipBuilder = true;
        Texture2D background = mShipBuilder.RenderBackgroundImage(Camera.mainCamera);
        mShipBuilder.EnterBuilderMode(BuildingDone, blueprint, null, true, background);
	}
	
	void MenuCredits ()
	{
		GUI.skin = mMenuSkin;

		if (GUI.Button (mBackButton, "Go back")) {
			SetState (MenuState.Main);
		}
	}

	void MenuBrowser ()
	{
		if (GUI.Button (mBackButton, "Go back")) {
			// Undoes the unlimited modules that SetState turned on for this state.
			Profiles.ModuleTracker.UnlimitedModules = false;
			saveLoadDialog.Hide ();
			SetState (MenuState.ShipBuilder);
		}
	}

	void MenuSettings ()
	{
		// Profile manager is on top of settings menu.
		if (!GUIDialogs.ManageDialog.Enabled) {
			GUI.skin = mShipBuilderSkin;

			Rect settingsWindow = new Rect (Screen.width * 0.25f, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f);
			GUI.Box (settingsWindow, "Settings", "WindowBG");

			Rect btnArea = new Rect (settingsWindow.x + 30, settingsWindow.y + 60, 100, 40);

			if (GUI.Button (btnArea, "Profile Manager", "SettingsButton")) {
				GUIDialogs.ManageDialog.Show ();
			}
			btnArea.y += 50;

			GUI.Label (btnArea, "Sound Level", "SettingsButton");
			btnArea.y += 50;
			GUI.Label (btnArea, "Music Level", "SettingsButton");
			btnArea.y += 50;
			GUI.Label (btnArea, "Graphical Quality", "SettingsButton");
			btnArea.y += 50;
			GUI.Label (btnArea, "Screen Resolution", "SettingsButton");
			btnArea.y += 50;
			GUI.Label (btnArea, "Fullscreen", "SettingsButton");

			// The sliders start 50 below the first button so that each one lines up with its
			// label: labels sit at y+60 with steps of 50, and the sliders start at y+110.
			Rect sliderArea = new Rect (settingsWindow.x + 300, settingsWindow.y + 110, 150, 25);
			mSoundLevel = GUI.HorizontalSlider (sliderArea, mSoundLevel, 0.0f, 8.0f);
			sliderArea.y += 50;
			mMusicLevel = GUI.HorizontalSlider (sliderArea, mMusicLevel, 0.0f, 8.0f);
			sliderArea.y += 50;
			qualitySetting = DiscreteHorizontalSlider (sliderArea, qualitySetting, qualityOptions);
			// The value label sits 15 below its slider; the next 35 bring the step to 50, as for
			// the labels.
			sliderArea.y += 15;
			GUI.Label (sliderArea, qualitySetting);
			sliderArea.y += 35;
			resolutionSetting = DiscreteHorizontalSlider (sliderArea, resolutionSetting, resolutionOptions);
			sliderArea.y += 15;
			GUI.Label (sliderArea, resolutionSetting);
			sliderArea.y += 35;
			GUI.Toggle (sliderArea, false, GUIContent.none);

			Rect cancelButtonArea = new Rect (settingsWindow.xMax - 200, settingsWindow.yMax - 50, 80, 40);
			GUI.Button (cancelButtonArea, "Cancel");

			Rect saveButtonArea = new Rect (settingsWindow.xMax - 100, settingsWindow.yMax - 50, 80, 40);
			GUI.Button (saveButtonArea, "Save");
		}

		GUI.skin = mMenuSkin;

		if (GUI.Button (mBackButton, "Go back (Cancel)")) {
			GUIDialogs.ManageDialog.Hide ();
			SetState (MenuState.Main);
		}
	}

	/// <summary>
	/// Maps a string onto a slider over indices 0 to count-1 and rounds the result back to an
	/// index. Example: of 6 quality options, "Good" is index 3; dragging to 4.6 rounds to 5, which
	/// returns "Fantastic".
	/// </summary>
	string DiscreteHorizontalSlider (Rect position, string value, List<string> values)
	{
		int size = values.Count;
		int index = values.IndexOf (value);
		float result = GUI.HorizontalSlider (position, index, 0, size - 1);
		int newIndex = Mathf.RoundToInt (result);
		return values [newIndex];
	}

	List<string> qualityOptions = new List<string>();
	List<string> resolutionOptions = new List<string>();
	float mSoundLevel;
	float mMusicLevel;
	DropDownList mQualityDropdown;
	DropDownList mResolutionDropdown;
	string qualitySetting;
	string resolutionSetting;
	
	/// <summary>
	/// Set while ShipBuilder owns the screen; Update and OnGUI check it to pause the menu.
	/// </summary>
	bool inShipBuilder;
	SaveLoadDialog saveLoadDialog;

	/// <summary>
	/// Runs when the load dialog is cancelled: it turns off unlimited modules and returns to the
	/// ship-builder panel.
	/// </summary>
	void LoadShipCancelled ()
	{
		Profiles.ModuleTracker.UnlimitedModules = false;
		SetState (MenuState.ShipBuilder);
	}

	/// <summary>
	/// Builds 3 chapters of 5 levels: chapter i holds j = 5i+1 to 5i+5, and LevelIndex = j+1. For i
	/// = 1, j runs 6 to 10, the thumbnails are Thumbnail_lvl6 to 10, and LevelIndex runs 7 to 11.
	/// Level 1 is always open. Other levels need a selected profile that has their LevelIndex
	/// unlocked. Lock states are fixed when this runs.
	/// </summary>
	public void InitializeAdventure ()
	{
		mChapters = new List<List<LevelButton>> ();

		for (int i = 0; i < 3; ++i) {
			int ChapterLevelMin = i * 5 + 1;
			int ChapterLevelMax = ChapterLevelMin + 5;
			List<LevelButton> CurrentChapter = new List<LevelButton> ();

			for (int j = ChapterLevelMin; j < ChapterLevelMax; ++j) {
				LevelButton CurrentButton;
				CurrentButton.Description = "Level " + j;
				CurrentButton.Name = "Level " + j;
				CurrentButton.Thumbnail = (Texture2D)Resources.Load ("LevelThumbnails/Thumbnail_lvl" + j);
				CurrentButton.LevelIndex = j + 1;
				if (i == 0 && j == 1) {
					CurrentButton.Locked = false;
				} else {
					if (Profiles.SelectedProfile != null) {
						CurrentButton.Locked = !Profiles.IsLevelUnlocked (CurrentButton.LevelIndex);
					} else {
						CurrentButton.Locked = true;
					}
				}

				CurrentChapter.Add (CurrentButton);
			}

			mChapters.Add (CurrentChapter);
		}
	}

	/// <summary>
	/// Stores the finished blueprint for the next level. The camera is snapped to the ShipBuilder
	/// locator before SetState, so the start and end poses match and no visible move happens.
	/// </summary>
	private void BuildingDone (ShipBlueprint shipBlueprint)
	{
		inShipBuilder = false;
		AutomaticShipLoader.ShipToUseInNextLevel = shipBlueprint;
		GameObject targetStateObject = GameObject.Find ("LocatorShipBuilder");
		Camera.mainCamera.transform.position = targetStateObject.transform.position;
		Camera.mainCamera.transform.rotation = targetStateObject.transform.rotation;
		SetState(MenuState.ShipBuilder);
	}
}
