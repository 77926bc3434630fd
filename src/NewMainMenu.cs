/*
 * Runs the game's front-end menu as a MonoBehaviour. It builds immediate-mode widgets from
 * inspector-assigned screen setups and registers them with GarlavexWidgetManager. It switches
 * screens by gliding the main camera toward a named locator object while hiding all panels and
 * showing the new state's widgets. Awake initializes the widget manager and ship dialog. Start
 * then loads profiles and calls EnableGUI, which reads the settings from PlayerPrefs into the
 * widgets. Update handles keyboard shortcuts, widget updates, per-frame layout, the camera move
 * and a fade counter. Picking a level fades the music, unhooks the button handlers and hands
 * control to the level loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ManagedSteam;
using UnityEngine;
using Console = System.Console;
using FileInfo = System.IO.FileInfo;
using KeyCode = UnityEngine.KeyCode;
using Path = System.IO.Path;
using Screen = UnityEngine.Screen;
using Resolution = UnityEngine.Resolution;
using Debug = UnityEngine.Debug;

public class NewMainMenu : MonoBehaviour
{
	/// <summary>
	/// MedalBox uses these values to choose a texture. Awarded starts empty, and PrepareLevel later
	/// gives it the gold or silver box's content.
	/// </summary>
	private enum MedalType
	{
		Gold,
		Silver,
		Awarded
	}

	/// <summary>
	/// SetState maps each value to a camera locator and a set of visible widgets. Main and
	/// CreateProfile share a locator, as do Quit and Buy; VR reuses the adventure locator.
	/// </summary>
	public enum MenuState
	{
		Splash,
		Main,
		Credits,
		Adventure,
		ShipBuilder,
		ShipBrowser,
		Settings,
		Quit,
		Buy,
		Leaderboard,
		CreateProfile,
		VR
	};

	/// <summary>
	/// Scene index that Update passes to Application.LoadLevel once FadeOut has driven the fade
	/// alpha up to 1.
	/// </summary>
	private int mNextLevel;
	/// <summary>
	/// True while the camera moves from the start pose to the end pose. Update clears it once
	/// mTransitionTimer reaches 1.
	/// </summary>
	private bool mInTransition;
	/// <summary>
	/// Normalized 0..1 progress of the camera move. It is used as the Lerp/Slerp factor and drives
	/// the GUI alpha.
	/// </summary>
	private float mTransitionTimer;
	/// <summary>
	/// Seconds a linear transition lasts. Update adds deltaTime divided by this each frame, so it
	/// must be positive.
	/// </summary>
	public float mTransitionTime;
	/// <summary>
	/// Selects SmoothDamp easing instead of the linear step. Only the two-argument SetState sets
	/// it, and Start uses it for the splash screen.
	/// </summary>
	private bool mTransitionSlow;
	/// <summary>
	/// Tint written to GUI.color in OnGUI. SetState zeroes its alpha so the widgets of the new
	/// screen fade in while the camera moves.
	/// </summary>
	private Color mTransitionColor = Color.white;
	/// <summary>
	/// Velocity that SmoothDamp carries between frames. It is reset to zero when a transition ends,
	/// so the next slow move starts from rest.
	/// </summary>
	private float mTransitionSlowSpeed;
	/// <summary>
	/// Smooth time handed to SmoothDamp for slow transitions. A larger value means a longer glide.
	/// </summary>
	public float mTransitionSlowTime;
	/// <summary>
	/// Camera pose captured by SetState at the start of a move. The end pose comes from the target
	/// locator.
	/// </summary>
	private Vector3 mTransitionStartPos;
	private Vector3 mTransitionEndPos;
	private Quaternion mTransitionStartRot;
	private Quaternion mTransitionEndRot;
	/// <summary>
	/// Only the alpha of this colour is touched, as a 0..1 fade counter. FadeOut raises it toward 1
	/// and FadeIn lowers it toward 0.
	/// </summary>
	private Color mFadeColor;
	/// <summary>
	/// Seconds a full fade takes. It is used as a divisor in Update, so it must be positive.
	/// </summary>
	private float mFadeTime;
	/// <summary>
	/// FadeIn and FadeOut each set one of these two flags and clear the other. Update checks the
	/// fade-out flag first.
	/// </summary>
	private bool mFadeIn;
	private bool mFadeOut;

	public ShipBuilder ShipBuilder;
	public VRScreen VRScreen;

	public string LeaderboardLockedText;
	public string LeaderboardLockedToolTip;

	/// <summary>
	/// Last state passed to SetState. Keyboard shortcuts and the ship dialog callbacks branch on
	/// it.
	/// </summary>
	public MenuState CurrentState;

	/// <summary>
	/// Static, so it survives later loads of this menu scene. Stored settings are therefore pushed
	/// to the engine only on the first build in a process.
	/// </summary>
	private static bool firstRun = true;
	private SaveLoadDialog saveLoadDialog;
	/// <summary>
	/// Set while a builder, dialog or window is taking input. The key press that closes that
	/// overlay is then not also read as a menu shortcut on the next frame.
	/// </summary>
	private bool skipKeyboardExitEnterNextFrame;

	/// <summary>
	/// True while the profile manager is open from the settings screen. While set, Escape does not
	/// leave Settings.
	/// </summary>
	private bool InProfileBrowser;
	/// <summary>
	/// Mirrors whether the settings window is showing. It gates the save/cancel shortcuts in
	/// CloseWindowInput and blocks the menu shortcuts.
	/// </summary>
	private bool settingsWindowActive;


	/// <summary>
	/// Collectable part count per level index. A value of zero or less makes the panel show "No
	/// parts on level".
	/// </summary>
	public int[] PickupCount;

	public Sound AcceptSound;
	public Sound BackSound;
	public Sound SelectSound;

	public GoToAdventure AdventureObject;

	public Sound Music;
	public float MusicFadeTime;

	/// <summary>
	/// Copied onto every level button in each RepositionGUI call.
	/// </summary>
	public float DoubleClickTime;

	public GUISAdventure AdventureScreen;
	public GUISCredits CreditsScreen;
	public GUISScreen MainScreen;
	public GUISSettings SettingsScreen;
	public GUISShipOMatic ShipOMaticScreen;
	public GUISShipOMatic LeaderboardScreen;
	public GUISWelcome WelcomeScreen;
	public GUISVR VRScreenData;
	public GUISQuit QuitScreen;
	public GUISQuit BuyScreen;

	private GarlavexLabel welcomeLogo;
	private GarlavexButton welcomeButton;

	private GarlavexButton mainExit;
	private GarlavexButton mainSettings;
	private GarlavexButton mainBuyButton;

	private GarlavexButton creditsBack;

	private GarlavexButton settingsBack;
	private GarlavexWindow settingsWindow;
	private GarlavexButton settingsProfile;
	private GarlavexButton settingsCancel;
	private GarlavexButton settingsSave;
	private GarlavexLabel settingsGraphicsLabel;
	private GarlavexLabel settingsGraphicsResult;
	private GarlavexDiscreteSlider settingsGraphicsSlider;
	private GarlavexLabel settingsScreenLabel;
	private GarlavexLabel settingsScreenResult;
	private GarlavexDiscreteSlider settingsScreenSlider;
	private GarlavexLabel settingsSoundLabel;
	private GarlavexSlider settingsSoundSlider;
	private GarlavexLabel settingsMusicLabel;
	private GarlavexSlider settingsMusicSlider;
	private GarlavexLabel settingsFullscreenLabel;
	private GarlavexToggle settingsFullscreenCheckbox;
	private GarlavexLabel settingsWindowLabel;
	private GarlavexLabel settingsProfileLabel;

	private GarlavexLabel shipBackground;
	private GarlavexButton shipBack;
	private GarlavexButton shipBrowse;
	private GarlavexButton shipBuild;
	private GarlavexLabel shipWindowLabel;

	private GarlavexLabel leaderboardBackground;
	private GarlavexButton leaderboardBack;
	private GarlavexButton leaderboardShowLeaderboards;
	private GarlavexButton leaderboardShowAchievements;
	private GarlavexLabel leaderboardWindowLabel;

	private GarlavexButton adventureBack;
	private GarlavexWindow adventureWindow;
	private GarlavexLabel adventureTitle;
	private GarlavexScrollview adventureScrollView;
	private GarlavexGroup adventureLevelGroup;
	private GarlavexWidgetGrid adventureScrollGrid;
	private GarlavexLabel adventureLevelName;
	private GarlavexLabel adventureLevelDesc;
	private GarlavexLabel adventureLevelPreview;
	private GarlavexLabel adventureLevelParts;
	private GarlavexLabel adventureLevelTimeText;
	private GarlavexLabel adventureLevelTimeNumbers;
	private GarlavexBox adventureLevelTimeGoldMedal;
	private GarlavexBox adventureLevelTimeSilverMedal;
	private GarlavexBox adventureLevelTimeAwardedMedal;
	private GarlavexToggle adventureLevelUseTimer;
	private GarlavexButton adventureLevelPlay;
	private GarlavexButton adventureLevelSelectShip;
	private GarlavexLabel adventureLeftBackground;
	private GarlavexLabel adventureRightBackground;

	private GarlavexWindow quitWindow;
	private GarlavexLabel quitMessage;
	private GarlavexButton quitOk;
	private GarlavexButton quitCancel;
	private GarlavexWindow buyWindow;
	private GarlavexLabel buyMessage;
	private GarlavexButton buyOK;
	private GarlavexButton buyCancel;

	/// <summary>
	/// Snapshot of Screen.resolutions taken in Start. The resolution slider value is an index into
	/// this array, so the array must be filled before EnableGUI builds the slider.
	/// </summary>
	private Resolution[] resolutions;

	/// <summary>
	/// Level index of the last panel fill. Pressing Enter on the adventure screen loads this level;
	/// it is 0 until a level has been prepared.
	/// </summary>
	private int CurrentlySelectedLevelIndex;

	/// <summary>
	/// The order matters here. The resolutions must be read before EnableGUI, because CreateGUI
	/// sizes the resolution slider from them and LoadSettings indexes into them.
	/// </summary>
	public void Start()
	{
		resolutions = Screen.resolutions;

		// Profiles must be ready before EnableGUI, because the level list and the latest-level
		// panel both read the selected profile.
		Profiles.Initialize();

		FadeIn();

		EnableGUI();

		Cursor.Visible = true;

		// Passing true makes the first camera glide a smoothed one.
		SetState(MenuState.Splash, true);

		skipKeyboardExitEnterNextFrame = false;
		settingsWindowActive = false;

	    MusicHandler.StartMusic();
	}

	/// <summary>
	/// Widgets are created first, so LoadSettings has sliders to write into. Defaults are written
	/// to PlayerPrefs before loading, so every key read afterwards exists.
	/// </summary>
	private void EnableGUI()
	{
		CreateGUI();
		SetDefaultSettings();
		LoadSettings();

		// Only the first build in the process pushes the stored values to the engine. Later
		// rebuilds only show them in the widgets.
		if (firstRun)
		{
			ApplySettings();
			firstRun = false;
		}

		// Widgets are registered with the manager once fully configured. Event handlers are
		// attached after that.
		AddWidgets();
		BindEvents();
		UpdateGraphicsAndScreenText();
		// This needs the profile. When no profile is selected it does nothing, and the panel is
		// filled when a profile is created (ProfileCreated).
		PrepareLatestLevel();

	    FadeIn();
	}

	/// <summary>
	/// The graphics slider value is cast straight to QualityLevel, so slider positions map
	/// one-to-one onto the enum's ordinal values. The screen slider value must be a valid index
	/// into resolutions.
	/// </summary>
	private void ApplySettings()
	{
		QualitySettings.currentLevel = (QualityLevel) settingsGraphicsSlider.value;

		Resolution res = resolutions[settingsScreenSlider.value];
		Screen.SetResolution(res.width, res.height, settingsFullscreenCheckbox.toggleValue, res.refreshRate);

		Sound.SoundVolume = settingsSoundSlider.value;
		Sound.MusicVolume = settingsMusicSlider.value;
	}

	private void LoadSettings()
	{
		Resolution res = new Resolution();
		res.width = PlayerPrefs.GetInt("ScreenWidth");
		res.height = PlayerPrefs.GetInt("ScreenHeight");
		res.refreshRate = PlayerPrefs.GetInt("Refresh");
		int resolutionId = 0;
		for (int i = 0; i < resolutions.Length; i++)
		{
			if (resolutions[i].width == res.width && resolutions[i].height == res.height)
			{
				resolutionId = i;
				if (resolutions[i].refreshRate == res.refreshRate)
				{
					break;
				}
			}
		}

		settingsScreenSlider.value = resolutionId;
		settingsSoundSlider.value = PlayerPrefs.GetFloat("SoundLevel");
		settingsMusicSlider.value = PlayerPrefs.GetFloat("MusicLevel");
		settingsFullscreenCheckbox.toggleValue = PlayerPrefs.GetInt("Fullscreen") != 0 ? true : false;
		// Quality is stored by its enum name and parsed back here. SetDefaultSettings guarantees
		// the key exists, with "Good" as the default.
		settingsGraphicsSlider.value = (int)Enum.Parse(typeof(QualityLevel), PlayerPrefs.GetString("Quality"));

		// Refreshes the result labels so they match the values just loaded.
		UpdateGraphicsAndScreenText();
	}

	/// <summary>
	/// Saves the width, height and refresh rate of the chosen entry rather than its index.
	/// LoadSettings matches by value, so the choice is found again even if the list comes back in a
	/// different order.
	/// </summary>
	private void SaveSettings()
	{
		Resolution res = resolutions[settingsScreenSlider.value];
		QualityLevel quality = (QualityLevel)settingsGraphicsSlider.value;

		PlayerPrefs.SetInt("ScreenWidth", res.width);
		PlayerPrefs.SetInt("ScreenHeight", res.height);
		PlayerPrefs.SetInt("Refresh", res.refreshRate);
		PlayerPrefs.SetString("Quality", quality.ToString());
		PlayerPrefs.SetInt("Fullscreen", settingsFullscreenCheckbox.toggleValue ? 1 : 0);
		PlayerPrefs.SetFloat("SoundLevel", settingsSoundSlider.value);
		PlayerPrefs.SetFloat("MusicLevel", settingsMusicSlider.value);
	}

	/// <summary>
	/// Writes both result labels from the current slider positions, for example "1024x768 @ 60Hz"
	/// for the screen.
	/// </summary>
	private void UpdateGraphicsAndScreenText()
	{
		Resolution res = resolutions[settingsScreenSlider.value];
		settingsScreenResult.content.text = res.width + "x" + res.height + " @ " + res.refreshRate + "Hz";
		settingsGraphicsResult.content.text = ((QualityLevel) settingsGraphicsSlider.value).ToString();
	}

	/// <summary>
	/// Writes each key only if it is missing, so values the player has saved are kept. The defaults
	/// are 1024x768 at 60, windowed, "Good" quality and full sound and music volume. This must run
	/// before LoadSettings reads the keys.
	/// </summary>
	private static void SetDefaultSettings()
	{
		if (!PlayerPrefs.HasKey("ScreenWidth"))
		{
			PlayerPrefs.SetInt("ScreenWidth", 1024);
		}

		if (!PlayerPrefs.HasKey("ScreenHeight"))
		{
			PlayerPrefs.SetInt("ScreenHeight", 768);
		}

		if (!PlayerPrefs.HasKey("Refresh"))
		{
			PlayerPrefs.SetInt("Refresh", 60);
		}

		if (!PlayerPrefs.HasKey("Quality"))
		{
			PlayerPrefs.SetString("Quality", "Good");
		}

		if (!PlayerPrefs.HasKey("Fullscreen"))
		{
			PlayerPrefs.SetInt("Fullscreen", 0);
		}

		if (!PlayerPrefs.HasKey("SoundLevel"))
		{
			PlayerPrefs.SetFloat("SoundLevel", 1.0f);
		}

		if (!PlayerPrefs.HasKey("MusicLevel"))
		{
			PlayerPrefs.SetFloat("MusicLevel", 1.0f);
		}
	}

	/// <summary>
	/// Walks from the highest level index down and fills the panel with the first unlocked level.
	/// Level ids are index + 2, converted by Demo in demo builds. With TotalLevelCount 10, it tries
	/// index 9 (id 11) first and index 0 (id 2) last. If no level is unlocked, the panel is left as
	/// it was.
	/// </summary>
	private void PrepareLatestLevel()
	{
		if (Profiles.SelectedProfile == null)
		{
			return;
		}

		for (int levelIndex = Profiles.TotalLevelCount - 1; levelIndex >= 0; levelIndex--)
		{
			int levelId;
			if (Demo.IsDemo)
			{
				levelId = Demo.ConvertFromLevelID(levelIndex + 2);
			}
			else
			{
				levelId = levelIndex + 2;
			}

			if (Profiles.IsLevelUnlocked(levelId))
			{
				PrepareLevel(levelIndex);
				break;
			}
		}
	}


	/// <summary>
	/// Without a selected profile, the user is routed to profile creation before reaching the main
	/// screen.
	/// </summary>
	private void EnterMainMenu()
	{
        if (Profiles.SelectedProfile == null)
		{
			SetState(MenuState.CreateProfile);
		}
		else
		{
            SetState(MenuState.Main);
		}
	}

    /// <summary>
    /// Callback for the create dialog. Whatever the result, it closes the dialog, fills the level
    /// panel for the new profile and shows the main screen.
    /// </summary>
    private void ProfileCreated(bool result)
    {
        GUIDialogs.CreateDialog.Hide();
        PrepareLatestLevel();
        SetState(MenuState.Main);
    }

	/// <summary>
	/// Renders the current camera view as the builder's backdrop. BuildingDone is the callback that
	/// runs when the builder exits.
	/// </summary>
	private void EnterShipBuilder(ShipBlueprint blueprint)
	{
		Texture2D background = ShipBuilder.RenderBackgroundImage(Camera.mainCamera);
		ShipBuilder.EnterBuilderMode(BuildingDone, blueprint, null, true, background);
	}

	/// <summary>
	/// Turns unlimited modules off, since browsing may have turned them on. It then snaps the
	/// camera onto the ship builder locator, so the transition started by SetState begins and ends
	/// at the same pose.
	/// </summary>
	private void BuildingDone(ShipBlueprint shipBlueprint)
	{
		Profiles.ModuleTracker.UnlimitedModules = false;
		GameObject locatorShipBuilder = GameObject.Find("LocatorShipBuilder");
		Camera.mainCamera.transform.position = locatorShipBuilder.transform.position;
		Camera.mainCamera.transform.rotation = locatorShipBuilder.transform.rotation;

		SetState(MenuState.ShipBuilder);
		Cursor.Visible = true;
	}

	/// <summary>
	/// The tint is set before the widgets draw, so the transition alpha applies to every menu
	/// widget.
	/// </summary>
	public void OnGUI()
	{
		GUI.color = mTransitionColor;
		GarlavexWidgetManager.UpdateGUI();
	}

	/// <summary>
	/// Input is read before the widget manager updates, and layout is recomputed every frame so it
	/// follows the current aspect ratio. While the ship builder is active, the dialog, camera
	/// transition and fades stop advancing.
	/// </summary>
	public void Update()
	{
		KeyboardExitEnterInput();
		CloseWindowInput();
		GarlavexWidgetManager.Update();
		RepositionGUI();

		if (ShipBuilder.InBuildMode)
		{
			return;
		}

		saveLoadDialog.Update();

		if (mInTransition)
		{
			if (mTransitionTimer < 1)
			{
				if (mTransitionSlow)
				{
					// SmoothDamp approaches its target without reaching it, so the target of 1.01
					// lets the timer pass 1 and end the transition. Alpha is scaled by 7, so the
					// widgets are fully opaque once the timer passes about 0.14.
					mTransitionTimer = Mathf.SmoothDamp(mTransitionTimer, 1.01f, ref mTransitionSlowSpeed, mTransitionSlowTime);
					mTransitionColor.a = mTransitionTimer*7;
				}
				else
				{
					// Linear step example: with mTransitionTime 0.5 at 60 fps, each frame adds
					// about 0.033, so the move takes about 30 frames.
					mTransitionTimer += Time.deltaTime/mTransitionTime;
					mTransitionColor.a = mTransitionTimer;
				}
				// Lerp and Slerp clamp their factor to 0..1, so a timer that overshoots 1 on its
				// last frame still lands on the end pose.
				Camera.mainCamera.transform.position = Vector3.Lerp(mTransitionStartPos, mTransitionEndPos, mTransitionTimer);
				Camera.mainCamera.transform.rotation = Quaternion.Slerp(mTransitionStartRot, mTransitionEndRot, mTransitionTimer);
			}
			else
			{
				// Resetting the timer and speed here leaves the fields ready for the next
				// SetState.
				mTransitionTimer = 0.0f;
				mInTransition = false;
				mTransitionSlowSpeed = 0.0f;
			}
		}

		if (mFadeOut)
		{
			// At 1/mFadeTime per second, a fade time of 2 needs two seconds to reach alpha 1. At
			// that point, the timer preference is copied to GameTimer and the stored scene index
			// is loaded.
			mFadeColor.a += Time.deltaTime/mFadeTime;
			if (mFadeColor.a >= 1.0f)
			{
			    GameTimer.Visible = adventureLevelUseTimer.toggleValue;
				Application.LoadLevel(mNextLevel);
			}
		}
		else if (mFadeIn == true)
		{
			// The fade-in counts down from 1 and clears its own flag once the alpha reaches zero.
			mFadeColor.a -= Time.deltaTime/mFadeTime;
			if (mFadeColor.a <= 0.0f)
			{
				mFadeIn = false;
			}
		}
	}

	/// <summary>
	/// While any overlay is active, the skip flag stays set, so the first frame after the last
	/// overlay closes is also ignored. That frame is usually the one that still reports the closing
	/// key.
	/// </summary>
	private void KeyboardExitEnterInput()
	{
		if (ShipBuilder.InBuildMode || saveLoadDialog.InUse || settingsWindowActive || VRScreen.IsActive)
		{
			skipKeyboardExitEnterNextFrame = true;
			return;
		}

		if (skipKeyboardExitEnterNextFrame)
		{
			skipKeyboardExitEnterNextFrame = false;
			return;
		}

		// Buy and VR have no keyboard shortcuts; their screens are left by their own buttons or
		// dialogs.
		switch (CurrentState)
		{
			case MenuState.Splash:
				if (Input.GetKeyDown(KeyCode.Return))
				{
					EnterMainMenu();
					AcceptSound.Play();
				}

				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.Quit);
					BackSound.Play();
				}
				break;
			case MenuState.Main:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.Quit);
					BackSound.Play();
				}
				if (Input.GetKeyDown(KeyCode.Return))
				{
					// Enter on the main screen hands off to AdventureObject rather than calling
					// SetState directly.
					AdventureObject.GoToAdventureScreen();
				}
				break;
			case MenuState.Credits:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.Main);
					BackSound.Play();
				}
				break;
			case MenuState.Adventure:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.Main);
					BackSound.Play();
				}

				if (Input.GetKeyDown(KeyCode.Return))
				{
				    // Loads the level last shown in the panel, as stored by PrepareLevel.
				    StartCoroutine(LoadLevel(CurrentlySelectedLevelIndex));
                    AcceptSound.Play();
				}
				break;
			case MenuState.ShipBuilder:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.Main);
					BackSound.Play();
				}
				break;
			case MenuState.ShipBrowser:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.ShipBuilder);
				}
				break;
			case MenuState.Settings:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					// Escape is ignored while the profile manager is open, so that dialog can
					// handle the key itself.
					if (!InProfileBrowser)
					{
						SetState(MenuState.Main);
						BackSound.Play();
					}
				}
				break;
			case MenuState.Quit:
				if (Input.GetKeyDown(KeyCode.Return))
				{
					// Enter on the quit screen confirms the exit.
					Application.Quit();
				}
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					EnterMainMenu();
					BackSound.Play();
				}
				break;
			case MenuState.Buy:
				break;
			case MenuState.Leaderboard:
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					SetState(MenuState.Main);
					BackSound.Play();
				}
				break;
			case MenuState.VR:
				break;
		}
	}

	/// <summary>
	/// Runs before the widget manager each frame. Enter saves and applies the settings; Escape
	/// reloads the stored values and returns to Main. Both require the flag and the enabled window,
	/// and the menu shortcuts are blocked while the flag is set, so one key press is not handled
	/// twice.
	/// </summary>
	private void CloseWindowInput()
	{
		if (CurrentState == MenuState.Settings)
		{
			if (settingsWindowActive && settingsWindow.enabled)
			{
				if (Input.GetKeyDown(KeyCode.Return))
				{
					On_SettingsSave_Pressed(null);
					AcceptSound.Play();
				}

				if (Input.GetKeyDown(KeyCode.Escape))
				{
					On_SettingsCancel_Pressed(null);
					BackSound.Play();
				}
			}
		}
	}

	/// <summary>
	/// Starts fully covered, with alpha 1, and lets Update count down.
	/// </summary>
	public void FadeIn()
	{
		mFadeOut = false;
		mFadeIn = true;
		mFadeColor.a = 1;
	}

	/// <summary>
	/// Starts clear and lets Update count up to 1, which triggers the scene load.
	/// </summary>
	public void FadeOut()
	{
		mFadeOut = true;
		mFadeIn = false;
		mFadeColor.a = 0;
	}

	/// <summary>
	/// The scene is not loaded here; Update loads mNextLevel once the fade-out completes.
	/// </summary>
	public void GotoLevel(int levelIndex)
	{
		mNextLevel = levelIndex;
		FadeOut();
	}

	/// <summary>
	/// Captures the current camera pose as the start point and looks up the target locator by
	/// object name. If no object is found, the end pose keeps its previous value. The timer and GUI
	/// alpha reset to zero, so the new screen fades in. Every state except ShipBrowser hides all
	/// panels and then shows its own.
	/// </summary>
	public void SetState(MenuState menuState)
	{
		mInTransition = true;
		mTransitionStartPos = Camera.mainCamera.transform.position;
		mTransitionStartRot = Camera.mainCamera.transform.rotation;
		mTransitionTimer = 0.0f;

		GameObject nextLocator = null;
		switch (menuState)
		{
			case MenuState.Splash:
				nextLocator = GameObject.Find("LocatorSplash");
				break;
			case MenuState.Main:
				nextLocator = GameObject.Find("LocatorMain");
				break;
			case MenuState.CreateProfile:
				nextLocator = GameObject.Find("LocatorMain");
				break;
			case MenuState.Adventure:
				nextLocator = GameObject.Find("LocatorAdventure");
				// Each entry into Adventure reloads the profile's timer preference into the
				// toggle.
				adventureLevelUseTimer.toggleValue = Profiles.UseTimer();
				break;
			case MenuState.ShipBuilder:
				nextLocator = GameObject.Find("LocatorShipBuilder");
				break;
			case MenuState.Credits:
				nextLocator = GameObject.Find("LocatorCredits");
				break;
			case MenuState.ShipBrowser:
				nextLocator = GameObject.Find("LocatorBrowseShips");
				break;
			case MenuState.Settings:
				nextLocator = GameObject.Find("LocatorSettings");
				break;
			case MenuState.Quit:
				nextLocator = GameObject.Find("LocatorQuit");
				break;
			case MenuState.Buy:
				nextLocator = GameObject.Find("LocatorQuit");
				break;
			case MenuState.Leaderboard:
				nextLocator = GameObject.Find("LocatorLeaderboard");
				break;
			case MenuState.VR:
				nextLocator = GameObject.Find("LocatorAdventure");
				break;
		}

		if (nextLocator != null)
		{
			mTransitionEndPos = nextLocator.transform.position;
			mTransitionEndRot = nextLocator.transform.rotation;
		}

		mTransitionColor.a = 0.0f;
		mTransitionSlow = false;

		CurrentState = menuState;

		switch (menuState)
		{
			case MenuState.Splash:
                HideAll();
				ShowWelcome(true);
				break;
			case MenuState.Main:
                HideAll();
                ShowMain(true);
				break;
			case MenuState.CreateProfile:
				HideAll();
				ShowCreateProfile(true);
				break;
			case MenuState.Credits:
                HideAll();
				ShowCredits(true);
				break;
			case MenuState.Adventure:
                HideAll();
				ShowAdventure(true);
				break;
			case MenuState.ShipBuilder:
                HideAll();
				ShowShipOMatic(true);
				break;
			case MenuState.ShipBrowser:
				// ShipBrowser changes no visibility. The caller has already hidden the menu and
				// opened the load dialog.
				break;
			case MenuState.Settings:
                HideAll();
				ShowSettings(true);
				break;
			case MenuState.Quit:
                HideAll();
				ShowQuit(true);
				break;
			case MenuState.Buy:
                HideAll();
				ShowBuy(true);
				break;
			case MenuState.Leaderboard:
                HideAll();
                ShowLeaderboard(true);
				break;
		    case MenuState.VR:
		        HideAll();
		        ShowVR(true);
		        break;
			default:
				// Only reached for integer values outside the declared enum members.
				Debug.LogWarning("Unhandled state change " + menuState);
				break;
		}
	}

	/// <summary>
	/// The slow flag is set after the call, because SetState resets it to false.
	/// </summary>
	public void SetState(MenuState state, bool slow)
	{
		SetState(state);
		mTransitionSlow = slow;
	}

	/// <summary>
	/// Awake runs before Start, so the manager is initialized and emptied before EnableGUI adds
	/// this menu's widgets. The dialog's callbacks are wired once here.
	/// </summary>
	private void Awake()
	{
		GarlavexWidgetManager.Initialize();
		GarlavexWidgetManager.RemoveAllWidgets();

		saveLoadDialog = new SaveLoadDialog();
		saveLoadDialog.OnCanceled += LoadShipCancelled;
		saveLoadDialog.OnShipLoaded += ShipLoaded;
	}

	/// <summary>
	/// Callback for the ship dialog. In the Adventure state, the chosen ship is stored for the next
	/// level and the camera snaps to the adventure locator, so the following SetState starts from
	/// there. In any other state, the builder opens with that blueprint.
	/// </summary>
	private void ShipLoaded(ShipBlueprint blueprint)
	{
		if (CurrentState == MenuState.Adventure)
		{
			AutomaticShipLoader.ShipToUseInNextLevel = blueprint;
			GameObject locatorAdventure = GameObject.Find("LocatorAdventure");
			Camera.mainCamera.transform.position = locatorAdventure.transform.position;
			Camera.mainCamera.transform.rotation = locatorAdventure.transform.rotation;

			Cursor.Visible = true;
			SetState(MenuState.Adventure);
		}
		else
		{
			EnterShipBuilder(blueprint);
		}
	}

	/// <summary>
	/// Cancelling returns to the screen the dialog was opened from. Outside Adventure, it also
	/// turns off the unlimited modules that browsing had turned on.
	/// </summary>
	private void LoadShipCancelled()
	{
		if (CurrentState == MenuState.Adventure)
		{
			SetState(MenuState.Adventure);
		}
		else
		{
			Profiles.ModuleTracker.UnlimitedModules = false;
			SetState(MenuState.ShipBuilder);
		}
	}

	private void On_AdventureBack_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Main);
	}

	/// <summary>
	/// Hides the menu before the builder takes over. CurrentState is left as it was until
	/// BuildingDone sets it back.
	/// </summary>
	private void On_ShipBuild_Pressed(IGarlavexWidget sender)
	{
		HideAll();
		EnterShipBuilder(null);
	}

	/// <summary>
	/// Entering ShipBrowser keeps the panels hidden while the load dialog shows. Unlimited modules
	/// stay on until BuildingDone or LoadShipCancelled resets them.
	/// </summary>
	private void On_ShipBrowse_Pressed(IGarlavexWidget sender)
	{
		HideAll();
		SetState(MenuState.ShipBrowser);
		Profiles.ModuleTracker.UnlimitedModules = true;
		saveLoadDialog.ShowLoadDialog(ShipBuilder);
	}

	private void On_ShipBack_Pressed(IGarlavexWidget sender)
	{
		saveLoadDialog.Hide();
		SetState(MenuState.Main);
	}

	/// <summary>
	/// Demo builds show the locked message instead of opening the Steam overlay.
	/// </summary>
	private void On_LeaderboardShowAchievements_Pressed(IGarlavexWidget sender)
	{
		if (Demo.IsDemo)
		{
			ShowLeaderboardLocked();
		}
		else
		{
			SteamOverlay.ToDialog("Achievements");
		}
	}

	private void On_LeaderboardShowLeaderboards_Pressed(IGarlavexWidget sender)
	{
		if (Demo.IsDemo)
		{
			ShowLeaderboardLocked();
		}
		else
		{
			string leaderboardUrl = "http://steamcommunity.com/stats/BobCameInPieces/leaderboards/";
			SteamOverlay.ToURL(leaderboardUrl);
		}
	}

	/// <summary>
	/// Disables the three leaderboard buttons while the message dialog is open. CreateGUI gave them
	/// identical enabled and disabled styles, so they do not change look. The dialog's callback
	/// re-enables them.
	/// </summary>
	private void ShowLeaderboardLocked()
	{
		leaderboardShowAchievements.buttonEnabled = false;
		leaderboardShowLeaderboards.buttonEnabled = false;
		leaderboardBack.buttonEnabled = false;
		GUIDialogs.MessageDialog.Show(UnlockLeaderboardButtons, LeaderboardLockedText, LeaderboardLockedToolTip);
	}

	private void UnlockLeaderboardButtons()
	{
		leaderboardShowAchievements.buttonEnabled = true;
		leaderboardShowLeaderboards.buttonEnabled = true;
		leaderboardBack.buttonEnabled = true;
	}

	private void On_LeaderboardBack_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Main);
	}

    /// <summary>
    /// Reads the toggle itself rather than the value argument and stores it in the selected
    /// profile.
    /// </summary>
    private void UseTimerChanged(IGarlavexWidget sender, bool value)
    {
        GarlavexToggle toggle = sender as GarlavexToggle;
        Profiles.UseTimer(toggle.toggleValue);
    }

	/// <summary>
	/// Saves to PlayerPrefs, applies to the engine and refreshes the labels, all while staying in
	/// Settings. Clearing the flag hands Enter and Escape back to KeyboardExitEnterInput, where
	/// Escape in Settings returns to Main.
	/// </summary>
	private void On_SettingsSave_Pressed(IGarlavexWidget sender)
	{
		settingsWindowActive = false;
		SaveSettings();
		ApplySettings();
		UpdateGraphicsAndScreenText();
	}

	/// <summary>
	/// Reloading from PlayerPrefs throws away slider changes that were never saved before leaving
	/// for Main.
	/// </summary>
	private void On_SettingsCancel_Pressed(IGarlavexWidget sender)
	{
		settingsWindowActive = false;
		LoadSettings();
		SetState(MenuState.Main);
	}

	/// <summary>
	/// Hides the settings while the manager dialog is open. The Closed handler detaches itself when
	/// it fires, so repeated visits do not stack subscriptions.
	/// </summary>
	private void On_SettingsProfile_Pressed(IGarlavexWidget sender)
	{
		InProfileBrowser = true;
		ShowSettings(false);
		GUIDialogs.ManageDialog.Show();
		GUIDialogs.ManageDialog.Closed += ManageDialog_Closed;
	}

	/// <summary>
	/// The selected profile may have changed, so the level list and the latest-level panel are
	/// rebuilt from it.
	/// </summary>
	private void ManageDialog_Closed()
	{
		BackSound.Play();
		InProfileBrowser = false;
		GUIDialogs.ManageDialog.Closed -= ManageDialog_Closed;
		ShowSettings(true);
		BuildScrollViewItems();
		PrepareLatestLevel();
	}

	private void On_QuitCancel_Pressed(IGarlavexWidget sender)
	{
		EnterMainMenu();
	}

	private void On_QuitOK_Pressed(IGarlavexWidget sender)
	{
		Application.Quit();
	}

	/// <summary>
	/// With Steam, opens the store page in the overlay; otherwise it opens a web page in the system
	/// browser. Either way, it returns to Main.
	/// </summary>
	private void On_BuyOK_Pressed(IGarlavexWidget sender)
	{
		if (CloudFile.UsingSteam)
		{
			SteamOverlay.ToStore(46000);
		}
		else
		{
			Application.OpenURL("http://solvonor.com/games/bob");
		}
		SetState(MenuState.Main);
	}

	private void On_BuyCancel_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Main);
	}

	private void On_SettingsBack_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Main);
	}

	private void On_CreditsBack_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Main);
	}

	private void On_MainSettings_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Settings);
	}

	private void On_MainExit_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Quit);
	}

	private void On_Buy_Pressed(IGarlavexWidget sender)
	{
		SetState(MenuState.Buy);
	}

	private void On_WelcomeButton_Pressed(IGarlavexWidget sender)
	{
		EnterMainMenu();
	}

	private void On_SettingsFullscreenCheckbox_ValueChanged(IGarlavexWidget sender, bool value)
	{

	}

	private void On_SettingsMusicSlider_ValueChanged(IGarlavexWidget sender, float property)
	{

	}

	private void On_SettingsSoundSlider_ValueChanged(IGarlavexWidget sender, float property)
	{

	}

	/// <summary>
	/// Keeps the result label in step while the slider is dragged, before anything is saved.
	/// </summary>
	private void On_SettingsScreenSlider_ValueChanged(IGarlavexWidget sender, int property)
	{
		UpdateScreenResult();
	}

	private void On_SettingsGraphicsSlider_ValueChanged(IGarlavexWidget sender, int property)
	{
		UpdateGraphicsResult();
	}

	/// <summary>
	/// Same text as UpdateGraphicsAndScreenText produces for the screen, for example "1280x720 @
	/// 60Hz".
	/// </summary>
	private void UpdateScreenResult()
	{
		Resolution res = resolutions[settingsScreenSlider.value];
		settingsScreenResult.content.text = res.width + "x" + res.height + " @ " + res.refreshRate + "Hz";
	}

	private void UpdateGraphicsResult()
	{
		settingsGraphicsResult.content.text = ((QualityLevel)settingsGraphicsSlider.value).ToString();
	}


    /// <summary>
    /// Turns the component off if any of the checked screen setups is unassigned. Each check only
    /// clears enabled and never sets it back.
    /// </summary>
    private void OnEnable()
    {
        if (AdventureScreen == null)
        {
            enabled = false;
        }

        if (CreditsScreen == null)
        {
            enabled = false;
        }

        if (MainScreen == null)
        {
            enabled = false;
        }

        if (QuitScreen == null)
        {
            enabled = false;
        }

        if (SettingsScreen == null)
        {
            enabled = false;
        }

        if (ShipOMaticScreen == null)
        {
            enabled = false;
        }

        if (WelcomeScreen == null)
        {
            enabled = false;
        }

		if (!enabled)
		{
			return;
		}
    }

    /// <summary>
    /// Detaches handlers and widgets when the component is disabled.
    /// </summary>
    private void OnDisable()
    {
        DisableGUI();
    }

    private void DisableGUI()
    {
        UnbindEvents();
        RemoveWidgets();
    }

	/// <summary>
	/// Builds each widget from its setup, resolving positions for the current aspect ratio. The
	/// resolution slider depends on the resolutions array. The grid takes each item's width and
	/// height from ScrollViewItem and uses that position's x as the spacing.
	/// </summary>
	private void CreateGUI()
	{
		welcomeLogo = Label(WelcomeScreen.Logo);
		welcomeButton = Button(WelcomeScreen.Button);

		mainExit = Button(MainScreen.ExitButton);
		mainSettings = Button(MainScreen.SettingsButton);
		mainBuyButton = Button(MainScreen.BuyButton);

		creditsBack = Button(CreditsScreen.BackButton);

		settingsBack = Button(SettingsScreen.BackButton);
		settingsWindow = Window(SettingsScreen.Window);
		settingsProfile = Button(SettingsScreen.ProfileButton);
		settingsCancel = Button(SettingsScreen.CancelButton);
		settingsSave = Button(SettingsScreen.SaveButton);
		settingsGraphicsLabel = Label(SettingsScreen.GraphicsLabel);
		settingsGraphicsResult = Label(SettingsScreen.GraphicsResult);
		settingsGraphicsSlider = DiscreteSlider(SettingsScreen.GraphicsSlider);
		settingsScreenLabel = Label(SettingsScreen.ScreenLabel);
		settingsScreenResult = Label(SettingsScreen.ScreenResult);
		settingsScreenSlider = ResolutionSlider(SettingsScreen.ScreenSlider);
		settingsSoundLabel = Label(SettingsScreen.SoundLabel);
		settingsSoundSlider = Slider(SettingsScreen.SoundSlider);
		settingsMusicLabel = Label(SettingsScreen.MusicLabel);
		settingsMusicSlider = Slider(SettingsScreen.MusicSlider);
		settingsFullscreenLabel = Label(SettingsScreen.FullscreenLabel);
		settingsFullscreenCheckbox = Toggle(SettingsScreen.FullscreenCheckbox);
		settingsWindowLabel = Label(SettingsScreen.SettingsLabel);
		settingsProfileLabel = Label(SettingsScreen.ProfilesLabel);

		shipBackground = Label(ShipOMaticScreen.Background);
		shipBack = Button(ShipOMaticScreen.BackButton);
		shipBrowse = Button(ShipOMaticScreen.BrowseButton);
		shipBuild = Button(ShipOMaticScreen.BuildButton);
		shipWindowLabel = Label(ShipOMaticScreen.WindowLabel);

		leaderboardBackground = Label(LeaderboardScreen.Background);
		leaderboardBack = Button(LeaderboardScreen.BackButton);
		// Matching the disabled style to the enabled one keeps these buttons looking normal while
		// ShowLeaderboardLocked has them disabled.
		leaderboardBack.disabledStyle = leaderboardBack.enabledStyle;
		leaderboardShowLeaderboards = Button(LeaderboardScreen.BrowseButton);
		leaderboardShowLeaderboards.disabledStyle = leaderboardShowLeaderboards.enabledStyle;
		leaderboardShowAchievements = Button(LeaderboardScreen.BuildButton);
		leaderboardShowAchievements.disabledStyle = leaderboardShowAchievements.enabledStyle;
		leaderboardWindowLabel = Label(LeaderboardScreen.WindowLabel);

		adventureBack = Button(AdventureScreen.BackButton);
		adventureScrollView = ScrollView(AdventureScreen.ScrollView);
		adventureTitle = Label(AdventureScreen.Title);
		adventureWindow = Window(AdventureScreen.Window);

	    adventureLevelGroup = Group(AdventureScreen.RightPanel.Rect);
        adventureLevelName = Label(AdventureScreen.RightPanel.NameLabel);
        adventureLevelDesc = Label(AdventureScreen.RightPanel.DescriptionLabel);
        adventureLevelPreview = Label(AdventureScreen.RightPanel.PreviewImage);
	    adventureLevelParts = Label(AdventureScreen.RightPanel.PartsLabel);
	    adventureLevelTimeText = Label(AdventureScreen.RightPanel.TimeLabelText);
	    adventureLevelTimeNumbers = Label(AdventureScreen.RightPanel.TimeLabelNumbers);
	    // Medal boxes are built in code rather than from a setup, using the textures in the right
	    // panel's medal settings.
	    adventureLevelTimeGoldMedal = MedalBox(MedalType.Gold);
        adventureLevelTimeSilverMedal = MedalBox(MedalType.Silver);
        adventureLevelTimeAwardedMedal = MedalBox(MedalType.Awarded);
	    adventureLevelUseTimer = Toggle(AdventureScreen.RightPanel.TimerCheckbox);
        adventureLevelPlay = Button(AdventureScreen.RightPanel.PlayButton);
        adventureLevelSelectShip = Button(AdventureScreen.RightPanel.SelectShipButton);

		adventureScrollGrid = new GarlavexWidgetGrid();

		adventureScrollView.position = Position(AdventureScreen.ScrollView.Position);
		adventureScrollGrid.ItemWidth = Position(AdventureScreen.ScrollViewItem.Position).width;
		adventureScrollGrid.ItemHeight = Position(AdventureScreen.ScrollViewItem.Position).height;
		adventureScrollGrid.ItemSpacing = Position(AdventureScreen.ScrollViewItem.Position).x;
		adventureScrollGrid.position = Position(AdventureScreen.ScrollView.ContentPosition);

		adventureScrollView.AddWidget(adventureScrollGrid);

		adventureLeftBackground = Label(AdventureScreen.BackgroundLeft);
		adventureRightBackground = Label(AdventureScreen.BackgroundRight);

		quitWindow = Window(QuitScreen.Window);
		quitMessage = Label(QuitScreen.Text);
		quitOk = Button(QuitScreen.OKButton);
		quitCancel = Button(QuitScreen.CancelButton);

        buyWindow = Window(BuyScreen.Window);
        buyMessage = Label(BuyScreen.Text);
        buyOK = Button(BuyScreen.OKButton);
        buyCancel = Button(BuyScreen.CancelButton);

		// Level buttons need a selected profile. Medal placement uses the time labels created
		// above.
		BuildScrollViewItems();
	    RepositionMedals();
	}

	/// <summary>
	/// Clears the grid and creates a new button for each level. The button's Tag holds its level
	/// index, and unlocking is checked with id index + 2. Each call builds fresh buttons. Without a
	/// profile, nothing happens until a later call.
	/// </summary>
	private void BuildScrollViewItems()
	{
		if (Profiles.SelectedProfile == null)
		{
			return; // we set everything up when we enter the menu
		}

		adventureScrollGrid.Items.Clear();

		for (int i = 0; i < Profiles.TotalLevelCount; ++i)
		{
			GarlavexButtonOverlay button = LevelItem(AdventureScreen.ScrollViewItem);
			button.content.text = AdventureScreen.LevelInfo[i].Name;
			button.content.image = AdventureScreen.LevelInfo[i].Preview;
			// A locked level's button is disabled and drawn with its disabled style.
			button.buttonEnabled = IsLevelUnlocked(i + 2);
            button.Pressed += LevelButtonPressed;
            button.DoubleClicked += LevelButtonDoubleClicked;
			button.Tag = i;

			adventureScrollGrid.Items.Add(button);
		}
	}

	/// <summary>
	/// In demo builds, the id is converted by Demo before asking the profile.
	/// </summary>
	private bool IsLevelUnlocked(int levelID)
	{
		if (Demo.IsDemo)
		{
			return Profiles.IsLevelUnlocked(Demo.ConvertFromLevelID(levelID));
		}
		
		return Profiles.IsLevelUnlocked(levelID);
	}

    /// <summary>
    /// Runs the single-press handler first so the panel and selection are filled, then starts
    /// loading the same level.
    /// </summary>
    private void LevelButtonDoubleClicked(IGarlavexWidget sender)
    {
        LevelButtonPressed(sender);
        var button = sender as GarlavexButton;
        var levelIndex = (int) button.Tag;
        
		StartCoroutine(LoadLevel(levelIndex));
    }

	/// <summary>
	/// Tag was set to the level index in BuildScrollViewItems.
	/// </summary>
	private void LevelButtonPressed(IGarlavexWidget sender)
	{
        GarlavexButton button = sender as GarlavexButton;
        var levelIndex = (int)button.Tag;
        PrepareLevel(levelIndex);
	}

	/// <summary>
	/// Maps the index to an id, using index + 2 or the Demo conversion. A negative demo id leaves
	/// the panel untouched. It then fills the name, description, preview, times, medal and parts.
	/// </summary>
	private void PrepareLevel(int levelIndex)
	{
        int id = levelIndex + 2;
		if (Demo.IsDemo)
		{
			id = Demo.ConvertFromLevelID(levelIndex + 2);
			if (id < 0)
			{
				return;
			}
		}

        adventureLevelName.content.text = AdventureScreen.LevelInfo[levelIndex].Name;
        adventureLevelDesc.content.text = AdventureScreen.LevelInfo[levelIndex].Description;
        adventureLevelPreview.content.image = AdventureScreen.LevelInfo[levelIndex].Preview;

		// This flag is true when no profile is selected or the level has no completion. In that
		// case the panel shows "Not yet completed!" and no awarded medal.
		bool completed = Profiles.SelectedProfile == null || !Profiles.IsLevelCompleted(id);

		// Copies the content so that editing its text does not change the GUIContent held by the
		// setup.
		adventureLevelTimeText.content = Content(adventureLevelTimeText.content);
		adventureLevelTimeNumbers.content = Content(adventureLevelTimeNumbers.content);

		TimeSpan goldTime = SteamService.timeTable.Gold[levelIndex].ToTimeSpan();
		TimeSpan silverTime = SteamService.timeTable.Silver[levelIndex].ToTimeSpan();

		if (completed)
		{
			adventureLevelTimeText.content.text = "Not yet completed!";
			adventureLevelTimeNumbers.content.text = string.Empty;
			adventureLevelTimeAwardedMedal.content = GUIContent.none;
		}
		else
		{
			TimeSpan bestTime = Profiles.GetBestTime(id);

			adventureLevelTimeText.content.text = "Your best:";
			adventureLevelTimeNumbers.content.text = Utility.FormatTime(bestTime);

			// Medal example: with gold 1:30, silver 2:00 and a best of 1:45, gold fails, silver
			// passes and the silver texture is shown. A best of exactly 1:30 counts as gold, since
			// the comparisons are inclusive.
			if (bestTime <= goldTime)
			{
				adventureLevelTimeAwardedMedal.content = adventureLevelTimeGoldMedal.content;
			}
			else if (bestTime <= silverTime)
			{
				adventureLevelTimeAwardedMedal.content = adventureLevelTimeSilverMedal.content;
			}
			else
			{
				adventureLevelTimeAwardedMedal.content = GUIContent.none;
			}
		}

		// The numbers label ends with three lines: the best time (or empty), then the gold time,
		// then the silver time. It is resized to fit, and RepositionMedals uses that width to
		// place the awarded medal to its right.
		adventureLevelTimeNumbers.content.text += "\n" + Utility.FormatTime(goldTime) + "\n" + Utility.FormatTime(silverTime);
		Vector2 timeSizes = adventureLevelTimeNumbers.style.CalcSize(adventureLevelTimeNumbers.content);
		adventureLevelTimeNumbers.width = timeSizes.x;
		adventureLevelTimeNumbers.height = timeSizes.y;

		adventureLevelParts.content = Content(adventureLevelParts.content);
	    int collectedParts = Profiles.GetCollectedParts(id).CollectedParts;
	    {
	        string partsText;
	        // PickupCount is indexed by level index, not by id.
	        if (PickupCount[levelIndex] <= 0)
	        {
	            partsText = "No parts on level";
	        }
	        else
	        {
	            partsText = string.Format("Parts: {0}/{1}", collectedParts, PickupCount[levelIndex]);
	        }
	        adventureLevelParts.content.text = partsText;

            // Both the Play button tag and the Enter shortcut use this index.
            adventureLevelPlay.Tag = levelIndex;
            CurrentlySelectedLevelIndex = levelIndex;
		}
	}

	/// <summary>
	/// Builds one level button from the shared item setup. Each button plays the select sound on
	/// press, in addition to the handlers BuildScrollViewItems adds.
	/// </summary>
	private GarlavexButtonOverlay LevelItem(GUILevelItemSetup setup)
	{
		var item = new GarlavexButtonOverlay();
		item.content = Content(setup.Content);
		item.position = Position(setup.Position);
		item.enabledStyle = setup.Style;
		item.disabledStyle = setup.DisabledStyle;
		item.OverlayStyle = setup.OverlayStyle;
        item.Pressed += PlaySelectSound;

		return item;
	}

    private GarlavexGroup Group(AspectRatioPosition aspectRatioPosition)
    {
        var group = new GarlavexGroup();
        group.position = Position(aspectRatioPosition);
        return group;
    }

	/// <summary>
	/// Runs every frame so the layout follows the current aspect ratio. The time numbers label only
	/// gets a new x and y, which keeps the width and height sized in PrepareLevel. The medals are
	/// placed after the labels they are offset from.
	/// </summary>
	private void RepositionGUI()
	{
		welcomeLogo.position = Position(WelcomeScreen.Logo.Position);
		welcomeButton.position = Position(WelcomeScreen.Button.Position);

		mainExit.position = Position(MainScreen.ExitButton.Position);
		mainSettings.position = Position(MainScreen.SettingsButton.Position);
		mainBuyButton.position = Position(MainScreen.BuyButton.Position);

		creditsBack.position = Position(CreditsScreen.BackButton.Position);

		settingsBack.position = Position(SettingsScreen.BackButton.Position);
		settingsWindow.position = Position(SettingsScreen.Window.Position);
		settingsProfile.position = Position(SettingsScreen.ProfileButton.Position);
		settingsCancel.position = Position(SettingsScreen.CancelButton.Position);
		settingsSave.position = Position(SettingsScreen.SaveButton.Position);
		settingsGraphicsLabel.position = Position(SettingsScreen.GraphicsLabel.Position);
		settingsGraphicsResult.position = Position(SettingsScreen.GraphicsResult.Position);
		settingsGraphicsSlider.position = Position(SettingsScreen.GraphicsSlider.Position);
		settingsScreenLabel.position = Position(SettingsScreen.ScreenLabel.Position);
		settingsScreenResult.position = Position(SettingsScreen.ScreenResult.Position);
		settingsScreenSlider.position = Position(SettingsScreen.ScreenSlider.Position);
		settingsSoundLabel.position = Position(SettingsScreen.SoundLabel.Position);
		settingsSoundSlider.position = Position(SettingsScreen.SoundSlider.Position);
		settingsMusicLabel.position = Position(SettingsScreen.MusicLabel.Position);
		settingsMusicSlider.position = Position(SettingsScreen.MusicSlider.Position);
		settingsFullscreenLabel.position = Position(SettingsScreen.FullscreenLabel.Position);
		settingsFullscreenCheckbox.position = Position(SettingsScreen.FullscreenCheckbox.Position);
		settingsWindowLabel.position = Position(SettingsScreen.SettingsLabel.Position);
		settingsProfileLabel.position = Position(SettingsScreen.ProfilesLabel.Position);

		shipBackground.position = Position(ShipOMaticScreen.Background.Position);
		shipBack.position = Position(ShipOMaticScreen.BackButton.Position);
		shipBrowse.position = Position(ShipOMaticScreen.BrowseButton.Position);
		shipBuild.position = Position(ShipOMaticScreen.BuildButton.Position);
		shipWindowLabel.position = Position(ShipOMaticScreen.WindowLabel.Position);

		leaderboardBackground.position = Position(LeaderboardScreen.Background.Position);
		leaderboardBack.position = Position(LeaderboardScreen.BackButton.Position);
		leaderboardShowLeaderboards.position = Position(LeaderboardScreen.BrowseButton.Position);
		leaderboardShowAchievements.position = Position(LeaderboardScreen.BuildButton.Position);
		leaderboardWindowLabel.position = Position(LeaderboardScreen.WindowLabel.Position);

		adventureBack.position = Position(AdventureScreen.BackButton.Position);

        adventureLevelGroup.position = Position(AdventureScreen.RightPanel.Rect);
		adventureTitle.position = Position(AdventureScreen.Title.Position);
		adventureWindow.position = Position(AdventureScreen.Window.Position);

        adventureLevelName.position = Position(AdventureScreen.RightPanel.NameLabel.Position);
        adventureLevelDesc.position = Position(AdventureScreen.RightPanel.DescriptionLabel.Position);
        adventureLevelPreview.position = Position(AdventureScreen.RightPanel.PreviewImage.Position);
        adventureLevelParts.position = Position(AdventureScreen.RightPanel.PartsLabel.Position);
	    adventureLevelTimeText.position = Position(AdventureScreen.RightPanel.TimeLabelText.Position);
	    // Only x and y are taken, so the width and height set by CalcSize in PrepareLevel are
	    // kept.
	    Rect timeNumbersPosition = Position(AdventureScreen.RightPanel.TimeLabelNumbers.Position);
	    adventureLevelTimeNumbers.x = timeNumbersPosition.x;
        adventureLevelTimeNumbers.y = timeNumbersPosition.y;
	    adventureLevelUseTimer.position = Position(AdventureScreen.RightPanel.TimerCheckbox.Position);
        adventureLevelPlay.position = Position(AdventureScreen.RightPanel.PlayButton.Position);
	    adventureLevelSelectShip.position = Position(AdventureScreen.RightPanel.SelectShipButton.Position);

	    RepositionMedals();

		adventureScrollView.position = Position(AdventureScreen.ScrollView.Position);
		adventureScrollGrid.ItemWidth = Position(AdventureScreen.ScrollViewItem.Position).width;
		adventureScrollGrid.ItemHeight = Position(AdventureScreen.ScrollViewItem.Position).height;
		adventureScrollGrid.ItemSpacing = Position(AdventureScreen.ScrollViewItem.Position).x;
		adventureScrollGrid.position = Position(AdventureScreen.ScrollView.ContentPosition);
		adventureLeftBackground.position = Position(AdventureScreen.BackgroundLeft.Position);
		adventureRightBackground.position = Position(AdventureScreen.BackgroundRight.Position);

		// Every item in the grid is assumed to be an GarlavexButton.
		foreach (GarlavexButton button in adventureScrollGrid.Items)
		{
			// Applied every frame, so buttons rebuilt after a profile change pick up the value
			// too.
			button.doubleClickTime = DoubleClickTime;
		}

		quitCancel.position = Position(QuitScreen.CancelButton.Position);
		quitOk.position = Position(QuitScreen.OKButton.Position);
		quitMessage.position = Position(QuitScreen.Text.Position);
		quitWindow.position = Position(QuitScreen.Window.Position);

        buyCancel.position = Position(BuyScreen.CancelButton.Position);
        buyOK.position = Position(BuyScreen.OKButton.Position);
        buyMessage.position = Position(BuyScreen.Text.Position);
        buyWindow.position = Position(BuyScreen.Window.Position);
	}

    /// <summary>
    /// Gold sits at the time text position plus the gold/silver padding, and silver sits one
    /// RowOffset below. The awarded medal sits right of the numbers label, by its width plus
    /// AwardedPaddingX. Example: a text x of 100 with padding 10 puts gold at 110. A numbers x of
    /// 200 with width 60 and padding 5 puts the awarded medal at 265.
    /// </summary>
    private void RepositionMedals()
    {
        var medals = AdventureScreen.RightPanel.Medals;

        Rect medalPosition = adventureLevelTimeText.position;
        medalPosition.width = medals.GoldMedal.width;
        medalPosition.height = medals.GoldMedal.height;
        medalPosition.x += medals.GoldSilverPaddingX;
        medalPosition.y += medals.GoldSilverPaddingY;
        adventureLevelTimeGoldMedal.position = medalPosition;
        medalPosition.y += medals.RowOffset;
        adventureLevelTimeSilverMedal.position = medalPosition;

        Rect awardedPosition = adventureLevelTimeNumbers.position;
        awardedPosition.width = medals.GoldMedal.width;
        awardedPosition.height = medals.GoldMedal.height;
        awardedPosition.x += adventureLevelTimeNumbers.width + medals.AwardedPaddingX;
        awardedPosition.y += medals.AwardedPaddingY;
        adventureLevelTimeAwardedMedal.position = awardedPosition;
	}

	/// <summary>
	/// The slider spans 0 to the resolution count in steps of 1 and starts on the current screen
	/// resolution. LoadSettings later overwrites the value with the stored one.
	/// </summary>
	private GarlavexDiscreteSlider ResolutionSlider(GUIDiscreteSliderSetup setup)
	{
		setup.Start = 0;
		setup.End = resolutions.Length;
		setup.Size = 1;
		setup.Value = GetResolutionId();
		return DiscreteSlider(setup);
	}

	/// <summary>
	/// Compares the whole struct, including the refresh rate, against the current resolution. It
	/// returns 0 when no entry matches.
	/// </summary>
	private int GetResolutionId()
	{
		for (int i = 0; i < resolutions.Length; i++)
		{
			if (resolutions[i].Equals(Screen.currentResolution))
			{
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// Top-level widgets go to the manager. Settings controls, adventure parts and dialog contents
	/// are added to their window or group, so they show and hide with that parent.
	/// </summary>
	private void AddWidgets()
	{
		GarlavexWidgetManager.AddWidget(welcomeLogo);
		GarlavexWidgetManager.AddWidget(welcomeButton);

		GarlavexWidgetManager.AddWidget(mainExit);
		GarlavexWidgetManager.AddWidget(mainSettings);
		GarlavexWidgetManager.AddWidget(mainBuyButton);

		GarlavexWidgetManager.AddWidget(creditsBack);

		GarlavexWidgetManager.AddWidget(settingsBack);
		GarlavexWidgetManager.AddWidget(settingsWindow);
		settingsWindow.AddWidget(settingsProfile);
		settingsWindow.AddWidget(settingsCancel);
		settingsWindow.AddWidget(settingsSave);
		settingsWindow.AddWidget(settingsGraphicsLabel);
		settingsWindow.AddWidget(settingsGraphicsResult);
		settingsWindow.AddWidget(settingsGraphicsSlider);
		settingsWindow.AddWidget(settingsScreenLabel);
		settingsWindow.AddWidget(settingsScreenResult);
		settingsWindow.AddWidget(settingsScreenSlider);
		settingsWindow.AddWidget(settingsSoundLabel);
		settingsWindow.AddWidget(settingsSoundSlider);
		settingsWindow.AddWidget(settingsMusicLabel);
		settingsWindow.AddWidget(settingsMusicSlider);
		settingsWindow.AddWidget(settingsFullscreenLabel);
		settingsWindow.AddWidget(settingsFullscreenCheckbox);
		settingsWindow.AddWidget(settingsWindowLabel);
		settingsWindow.AddWidget(settingsProfileLabel);

		GarlavexWidgetManager.AddWidget(shipBackground);
		GarlavexWidgetManager.AddWidget(shipBack);
		GarlavexWidgetManager.AddWidget(shipBrowse);
		GarlavexWidgetManager.AddWidget(shipBuild);
		GarlavexWidgetManager.AddWidget(shipWindowLabel);

		GarlavexWidgetManager.AddWidget(leaderboardBackground);
		GarlavexWidgetManager.AddWidget(leaderboardBack);
		GarlavexWidgetManager.AddWidget(leaderboardShowLeaderboards);
		GarlavexWidgetManager.AddWidget(leaderboardShowAchievements);
		GarlavexWidgetManager.AddWidget(leaderboardWindowLabel);

		GarlavexWidgetManager.AddWidget(adventureWindow);
		adventureWindow.AddWidget(adventureLeftBackground);
		adventureWindow.AddWidget(adventureRightBackground);
		adventureWindow.AddWidget(adventureTitle);
		adventureWindow.AddWidget(adventureScrollView);
		adventureWindow.AddWidget(adventureLevelGroup);
        adventureWindow.AddWidget(adventureBack);
        adventureLevelGroup.Add(adventureLevelName);
        adventureLevelGroup.Add(adventureLevelDesc);
        adventureLevelGroup.Add(adventureLevelPreview);
        adventureLevelGroup.Add(adventureLevelParts);
        adventureLevelGroup.Add(adventureLevelTimeText);
        adventureLevelGroup.Add(adventureLevelTimeNumbers);
        adventureLevelGroup.Add(adventureLevelTimeGoldMedal);
        adventureLevelGroup.Add(adventureLevelTimeSilverMedal);
        adventureLevelGroup.Add(adventureLevelTimeAwardedMedal);
        adventureLevelGroup.Add(adventureLevelUseTimer);
        adventureLevelGroup.Add(adventureLevelPlay);
	    adventureLevelGroup.Add(adventureLevelSelectShip);

		quitWindow.AddWidget(quitMessage);
		quitWindow.AddWidget(quitOk);
		quitWindow.AddWidget(quitCancel);
		GarlavexWidgetManager.AddWidget(quitWindow);

		buyWindow.AddWidget(buyMessage);
		buyWindow.AddWidget(buyOK);
		buyWindow.AddWidget(buyCancel);
		GarlavexWidgetManager.AddWidget(buyWindow);
	}

	/// <summary>
	/// Detaches children from their parents before removing the top-level containers from the
	/// manager.
	/// </summary>
	private void RemoveWidgets()
	{
		GarlavexWidgetManager.RemoveWidget(welcomeLogo);
		GarlavexWidgetManager.RemoveWidget(welcomeButton);

		GarlavexWidgetManager.RemoveWidget(mainExit);
		GarlavexWidgetManager.RemoveWidget(mainSettings);
		GarlavexWidgetManager.RemoveWidget(mainBuyButton);

		GarlavexWidgetManager.RemoveWidget(creditsBack); 

		GarlavexWidgetManager.RemoveWidget(settingsBack);
		settingsWindow.RemoveWidget(settingsProfile);
		settingsWindow.RemoveWidget(settingsCancel);
		settingsWindow.RemoveWidget(settingsSave);
		settingsWindow.RemoveWidget(settingsGraphicsLabel);
		settingsWindow.RemoveWidget(settingsGraphicsResult);
		settingsWindow.RemoveWidget(settingsGraphicsSlider);
		settingsWindow.RemoveWidget(settingsScreenLabel);
		settingsWindow.RemoveWidget(settingsScreenResult);
		settingsWindow.RemoveWidget(settingsScreenSlider);
		settingsWindow.RemoveWidget(settingsSoundLabel);
		settingsWindow.RemoveWidget(settingsSoundSlider);
		settingsWindow.RemoveWidget(settingsMusicLabel);
		settingsWindow.RemoveWidget(settingsMusicSlider);
		settingsWindow.RemoveWidget(settingsFullscreenLabel);
		settingsWindow.RemoveWidget(settingsFullscreenCheckbox);
		GarlavexWidgetManager.RemoveWidget(settingsWindow);

		GarlavexWidgetManager.RemoveWidget(leaderboardWindowLabel);
		GarlavexWidgetManager.RemoveWidget(leaderboardBackground);
		GarlavexWidgetManager.RemoveWidget(leaderboardBack);
		GarlavexWidgetManager.RemoveWidget(leaderboardShowLeaderboards);
		GarlavexWidgetManager.RemoveWidget(leaderboardShowAchievements);

		GarlavexWidgetManager.RemoveWidget(shipWindowLabel);
		GarlavexWidgetManager.RemoveWidget(shipBackground);
		GarlavexWidgetManager.RemoveWidget(shipBack);
		GarlavexWidgetManager.RemoveWidget(shipBrowse);
		GarlavexWidgetManager.RemoveWidget(shipBuild);

		adventureWindow.RemoveWidget(adventureBack);
        adventureLevelGroup.Remove(adventureLevelName);
        adventureLevelGroup.Remove(adventureLevelDesc);
        adventureLevelGroup.Remove(adventureLevelPreview);
        adventureLevelGroup.Remove(adventureLevelParts);
        adventureLevelGroup.Remove(adventureLevelTimeText);
        adventureLevelGroup.Remove(adventureLevelTimeNumbers);
        adventureLevelGroup.Remove(adventureLevelTimeGoldMedal);
        adventureLevelGroup.Remove(adventureLevelTimeSilverMedal);
        adventureLevelGroup.Remove(adventureLevelTimeAwardedMedal);
        adventureLevelGroup.Remove(adventureLevelUseTimer);
        adventureLevelGroup.Remove(adventureLevelPlay);
	    adventureLevelGroup.Remove(adventureLevelSelectShip);
        adventureScrollView.RemoveWidget(adventureLevelGroup);
		adventureWindow.RemoveWidget(adventureTitle);
		adventureWindow.RemoveWidget(adventureScrollView);
		GarlavexWidgetManager.RemoveWidget(adventureWindow);

		GarlavexWidgetManager.RemoveWidget(quitWindow);

		GarlavexWidgetManager.RemoveWidget(buyWindow);
	}

	/// <summary>
	/// Each button gets its action handler plus a sound handler. The level buttons are wired
	/// separately in BuildScrollViewItems and LevelItem.
	/// </summary>
	private void BindEvents()
	{
		welcomeButton.Pressed += On_WelcomeButton_Pressed;
		welcomeButton.Pressed += PlayAcceptSound;

		mainExit.Pressed += On_MainExit_Pressed;
		mainExit.Pressed += PlayBackSound;
		mainSettings.Pressed += On_MainSettings_Pressed;
		mainSettings.Pressed += PlayAcceptSound;
		mainBuyButton.Pressed += On_Buy_Pressed;
		mainBuyButton.Pressed += PlayAcceptSound;

		creditsBack.Pressed += On_CreditsBack_Pressed;
		creditsBack.Pressed += PlayBackSound;

		settingsBack.Pressed += On_SettingsBack_Pressed;
		settingsBack.Pressed += PlayBackSound;
		settingsProfile.Pressed += On_SettingsProfile_Pressed;
		settingsProfile.Pressed += PlayAcceptSound;
		settingsCancel.Pressed += On_SettingsCancel_Pressed;
		settingsCancel.Pressed += PlayBackSound;
		settingsGraphicsSlider.ValueChanged += On_SettingsGraphicsSlider_ValueChanged;
		settingsScreenSlider.ValueChanged += On_SettingsScreenSlider_ValueChanged;
		settingsSoundSlider.ValueChanged += On_SettingsSoundSlider_ValueChanged;
		settingsMusicSlider.ValueChanged += On_SettingsMusicSlider_ValueChanged;
		settingsFullscreenCheckbox.ValueChanged += On_SettingsFullscreenCheckbox_ValueChanged;
		settingsSave.Pressed += On_SettingsSave_Pressed;
		settingsSave.Pressed += PlaySelectSound;

		shipBack.Pressed += On_ShipBack_Pressed;
		shipBack.Pressed += PlayBackSound;
		shipBrowse.Pressed += On_ShipBrowse_Pressed;
		shipBrowse.Pressed += PlayAcceptSound;
		shipBuild.Pressed += On_ShipBuild_Pressed;
		shipBuild.Pressed += PlayAcceptSound;

		leaderboardBack.Pressed += On_LeaderboardBack_Pressed;
		leaderboardBack.Pressed += PlayBackSound;
		leaderboardShowLeaderboards.Pressed += On_LeaderboardShowLeaderboards_Pressed;
		leaderboardShowLeaderboards.Pressed += PlayBackSound;
		leaderboardShowAchievements.Pressed += On_LeaderboardShowAchievements_Pressed;
		leaderboardShowAchievements.Pressed += PlayBackSound;

		adventureBack.Pressed += On_AdventureBack_Pressed;
		adventureBack.Pressed += PlayBackSound;
		adventureLevelPlay.Pressed += PlayPressed;
		adventureLevelPlay.Pressed += PlayAcceptSound;
        adventureLevelSelectShip.Pressed += SelectShipPressed;
        adventureLevelSelectShip.Pressed += PlayAcceptSound;
        adventureLevelUseTimer.ValueChanged += UseTimerChanged;

		quitOk.Pressed += On_QuitOK_Pressed;
		quitOk.Pressed += PlayAcceptSound;
		quitCancel.Pressed += On_QuitCancel_Pressed;
		quitCancel.Pressed += PlayBackSound;

		buyOK.Pressed += On_BuyOK_Pressed;
		buyOK.Pressed += PlayAcceptSound;
		buyCancel.Pressed += On_BuyCancel_Pressed;
		buyCancel.Pressed += PlayBackSound;

    }

	/// <summary>
	/// LoadLevel calls this so that menu buttons stop acting while a level is loading, and
	/// OnDisable calls it through DisableGUI.
	/// </summary>
	private void UnbindEvents()
	{
        welcomeButton.Pressed -= On_WelcomeButton_Pressed;
        mainExit.Pressed -= On_MainExit_Pressed;
        mainSettings.Pressed -= On_MainSettings_Pressed;
        mainBuyButton.Pressed -= On_Buy_Pressed;

        creditsBack.Pressed -= On_CreditsBack_Pressed;

        settingsBack.Pressed -= On_SettingsBack_Pressed;
        settingsProfile.Pressed -= On_SettingsProfile_Pressed;
        settingsCancel.Pressed -= On_SettingsCancel_Pressed;
        settingsGraphicsSlider.ValueChanged -= On_SettingsGraphicsSlider_ValueChanged;
        settingsScreenSlider.ValueChanged -= On_SettingsScreenSlider_ValueChanged;
        settingsSoundSlider.ValueChanged -= On_SettingsSoundSlider_ValueChanged;
        settingsMusicSlider.ValueChanged -= On_SettingsMusicSlider_ValueChanged;
        settingsFullscreenCheckbox.ValueChanged -= On_SettingsFullscreenCheckbox_ValueChanged;
        settingsSave.Pressed -= On_SettingsSave_Pressed;

        shipBack.Pressed -= On_ShipBack_Pressed;
        shipBrowse.Pressed -= On_ShipBrowse_Pressed;
        shipBuild.Pressed -= On_ShipBuild_Pressed;

        leaderboardBack.Pressed -= On_LeaderboardBack_Pressed;
        leaderboardShowLeaderboards.Pressed -= On_LeaderboardShowLeaderboards_Pressed;
        leaderboardShowAchievements.Pressed -= On_LeaderboardShowAchievements_Pressed;

        adventureBack.Pressed -= PlayBackSound;
		adventureBack.Pressed -= On_AdventureBack_Pressed;
        adventureLevelPlay.Pressed -= PlayPressed;
        adventureLevelPlay.Pressed -= PlayAcceptSound;
		adventureLevelSelectShip.Pressed -= SelectShipPressed;
		adventureLevelSelectShip.Pressed -= PlayAcceptSound;
	    adventureLevelUseTimer.ValueChanged -= UseTimerChanged;

        quitOk.Pressed -= On_QuitOK_Pressed;
        quitCancel.Pressed -= On_QuitCancel_Pressed;
	}

	private void PlayAcceptSound(IGarlavexWidget sender)
	{
		AcceptSound.Play();
	}

	private void PlayBackSound(IGarlavexWidget sender)
	{
		BackSound.Play();
	}

	private void PlaySelectSound(IGarlavexWidget sender)
	{
		SelectSound.Play();
	}

	/// <summary>
	/// The Play button's tag holds the index stored by PrepareLevel.
	/// </summary>
	private void PlayPressed(IGarlavexWidget sender)
	{
        GarlavexButton button = sender as GarlavexButton;
        var levelIndex = (int)button.Tag;
		StartCoroutine(LoadLevel(levelIndex));
	}

	/// <summary>
	/// Passes in the ship currently chosen for the next level. The dialog answers through
	/// ShipLoaded or LoadShipCancelled, which treat an Adventure state as a pick for play.
	/// </summary>
	private void SelectShipPressed(IGarlavexWidget sender)
    {
        HideAll();
		saveLoadDialog.ShowBrowseDialog(ShipBuilder, showWithSelectShip:true, returning:false, returnShip:AutomaticShipLoader.ShipToUseInNextLevel);
    }

    /// <summary>
    /// Locks the timer toggle and unhooks handlers so nothing changes during the music fade. It
    /// then copies the timer choice to GameTimer. Index 0 loads a movie scene by name; any other
    /// index shows the intro for its converted id.
    /// </summary>
    private IEnumerator LoadLevel(int levelIndex)
    {
        adventureLevelUseTimer.toggleEnabled = false;
        UnbindEvents();
        foreach (GarlavexButton button in adventureScrollGrid.Items)
        {
            button.Pressed -= LevelButtonPressed;
            button.Pressed -= PlaySelectSound;
            button.DoubleClicked -= LevelButtonDoubleClicked;
        }

		yield return StartCoroutine(FadeMusic());

        GameTimer.Visible = adventureLevelUseTimer.toggleValue;

        if (levelIndex == 0)
        {    
            Application.LoadLevel("Level1Movie");
        }
        else
        {
            int levelId = levelIndex + 2;
            if (Demo.IsDemo)
            {
                levelId = Demo.ConvertFromLevelID(levelId);
            }

            LevelIntroText.ShowIntro(levelId);
        }
    }

	/// <summary>
	/// Lerps the Music sound's MaxVolume from 1 to 0 over MusicFadeTime. LoadLevel waits for this
	/// to finish.
	/// </summary>
	public IEnumerator FadeMusic()
	{
		return CoHelper.LerpMember(1.0f, 0.0f, MusicFadeTime, Music, "MaxVolume");
	}

    private void ShowWelcome(bool state)
    {
        welcomeButton.enabled = state;
        welcomeLogo.enabled = state;
    }

	/// <summary>
	/// The buy button appears only in demo builds. Every call rebuilds the level list, including
	/// the hide call made by HideAll.
	/// </summary>
	private void ShowMain(bool state)
	{
		mainExit.enabled = state;
		mainSettings.enabled = state;
	    if (Demo.IsDemo)
	    {
	        mainBuyButton.enabled = state;
	    }
		else
		{
			mainBuyButton.enabled = false;
		}

		BuildScrollViewItems();
	}

	private void ShowCredits(bool state)
	{
		creditsBack.enabled = state;
	}

	/// <summary>
	/// Also sets settingsWindowActive, which the keyboard handlers read.
	/// </summary>
	private void ShowSettings(bool state)
	{
		settingsWindowActive = state;
		settingsBack.enabled = state;
		settingsWindow.enabled = state;
	}

	private void ShowBuy(bool state)
	{
		buyWindow.enabled = state;
	}

    /// <summary>
    /// Showing always calls Show. Hiding calls Hide only when the VR screen is active.
    /// </summary>
    private void ShowVR(bool state)
    {
        if (state)
        {
            VRScreen.Show();
        }
        else if (VRScreen.IsActive)
        {
            VRScreen.Hide();
        }
    }

	private void ShowLeaderboard(bool state)
	{
		leaderboardWindowLabel.enabled = state;
		leaderboardBackground.enabled = state;
		leaderboardBack.enabled = state;
		leaderboardShowLeaderboards.enabled = state;
		leaderboardShowAchievements.enabled = state;
	}

	private void ShowShipOMatic(bool state)
	{
		shipWindowLabel.enabled = state;
		shipBackground.enabled = state;
		shipBack.enabled = state;
		shipBrowse.enabled = state;
		shipBuild.enabled = state;
	}

	private void ShowAdventure(bool state)
	{
		adventureBack.enabled = state;
		adventureWindow.enabled = state;
	}

	private void ShowQuit(bool state)
	{
		quitWindow.enabled = state;
	}

	/// <summary>
	/// Only opening is handled here. The dialog is hidden by ProfileCreated.
	/// </summary>
	private void ShowCreateProfile(bool state)
	{
		if (state)
		{
			GUIDialogs.CreateDialog.ShowCreate(ProfileCreated, false);
		}
	}

	/// <summary>
	/// SetState calls this before showing a screen. Because it goes through ShowMain(false), each
	/// call also rebuilds the level list.
	/// </summary>
	internal void HideAll()
	{
		ShowAdventure(false);
		ShowCredits(false);
		ShowMain(false);
		ShowSettings(false);
		ShowShipOMatic(false);
        ShowWelcome(false);
		ShowQuit(false);
		ShowBuy(false);
		ShowLeaderboard(false);
		ShowVR(false);
	}

	public static GarlavexScrollview ScrollView(GUIScrollViewSetup setup)
	{
		var scrollView = new GarlavexScrollview();
		scrollView.alwaysShowHorizontal = setup.AlwaysHorizontal;
		scrollView.alwaysShowVertical = setup.AlwaysVertical;
		scrollView.autoResize = setup.AutoResize;
		scrollView.contentRect = Position(setup.ContentPosition);
		scrollView.position = Position(setup.Position);
		scrollView.verticalScrollbar = setup.VerticalScrollbarStyle;
		scrollView.horizontalScrollbar = setup.HorizontalScrollbarStyle;

		return scrollView;
	}

	private GarlavexGroup Chapters(object setup)
	{
		var widget = new GarlavexGroup();
		return widget;
	}

	public static GarlavexDiscreteSlider DiscreteSlider(GUIDiscreteSliderSetup setup)
	{
		var widget = new GarlavexDiscreteSlider();
		widget.thumb = setup.ThumbStyle;
		widget.slider = setup.SliderStyle;
		widget.size = setup.Size;
		widget.start = setup.Start;
		widget.end = setup.End;
		widget.value = setup.Value;
		widget.id = setup.Id;
		widget.isHorizontal = setup.Horizontal;
		widget.position = Position(setup.Position);
		return widget;
	}

	public static GarlavexWindow Window(GUIWindowSetup setup)
	{
		var window = new GarlavexWindow();
		window.position = Position(setup.Position);
		window.WindowStyle = setup.Style;
		window.TitleContent = Content(setup.Content);
		window.Movable = setup.Movable;
		return window;
	}

	public static GarlavexToggle Toggle(GUIBaseSetup setup)
	{
		var widget = new GarlavexToggle();
		widget.style = setup.Style;
		widget.content = Content(setup.Content);
		widget.position = Position(setup.Position);
		return widget;
	}

	public static GarlavexSlider Slider(GUISliderSetup setup)
	{
		var widget = new GarlavexSlider();
		widget.thumb = setup.ThumbStyle;
		widget.slider = setup.SliderStyle;
		widget.size = setup.Size;
		widget.start = setup.Start;
		widget.end = setup.End;
		widget.value = setup.Value;
		widget.id = setup.Id;
		widget.isHorizontal = setup.Horizontal;
		widget.position = Position(setup.Position);
		return widget;
	}

	public static GarlavexLabel Label(GUIBaseSetup setup)
	{
		var widget = new GarlavexLabel();
		widget.content = Content(setup.Content);
		widget.position = Position(setup.Position);
		widget.style = setup.Style;
		return widget;
	}

	public static GarlavexBox Box(GUIBaseSetup setup)
	{
		var widget = new GarlavexBox();
		widget.content = Content(setup.Content);
		widget.position = Position(setup.Position);
		widget.style = setup.Style;
		return widget;
	}

    private GarlavexBox MedalBox(MedalType medal)
    {
        var widget = new GarlavexBox();
        widget.style = new GUIStyle();
	    if (medal == MedalType.Awarded)
	    {
	        widget.content = GUIContent.none;
	    }
		else if (medal == MedalType.Gold)
		{
			widget.content = new GUIContent(AdventureScreen.RightPanel.Medals.GoldMedal);
		}
		else
		{
			widget.content = new GUIContent(AdventureScreen.RightPanel.Medals.SilverMedal);
		}
        return widget;
    }

	/// <summary>
	/// Returns a copy of the content and prefixes a non-empty tooltip with
	/// TimedTooltip.TooltipPrefix unless it already starts with it. A tooltip "Back" becomes the
	/// prefix followed by "Back"; an already prefixed or empty tooltip is kept as is.
	/// </summary>
	public static GUIContent Content(GUIContent src)
	{
		var c = new GUIContent(src);
		if (!string.IsNullOrEmpty(c.tooltip) && c.tooltip[0] != TimedTooltip.TooltipPrefix)
		{
			c.tooltip = TimedTooltip.TooltipPrefix + c.tooltip;
		}
		return c;

	}

	/// <summary>
	/// Resolves a setup position into a Rect for the manager's current aspect ratio. All factories
	/// and RepositionGUI go through this.
	/// </summary>
	public static Rect Position(AspectRatioPosition pos)
	{
		return pos.GetPosition(GarlavexWidgetManager.AspectRatio);
	}

	/// <summary>
	/// Only the enabled style comes from the setup. Callers that disable a button set its disabled
	/// style separately, as CreateGUI does for the leaderboard buttons.
	/// </summary>
	public static GarlavexButton Button(GUIBaseSetup setup)
	{
		var button = new GarlavexButton();
		button.content = Content(setup.Content);
		button.position = Position(setup.Position);
		button.enabledStyle = setup.Style;
		return button;
	}
}
