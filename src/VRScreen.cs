/*
 * Runs the main menu's VR screen as a window of labels, a level list and three buttons, built from
 * the menu's VR screen settings. Start copies those settings, so it must run before Show, which
 * builds a fresh set of widgets, positions them and registers the window with
 * GarlavexWidgetManager. While the menu's state is VR, Update checks for Escape and re-applies
 * every widget position each frame. Hide, called directly or through Escape, clears the in-use
 * flag, returns the menu to Main and unregisters the window.
 */
using System.Xml.Serialization;
using UnityEngine;
using Application = UnityEngine.Application;
using GUI = UnityEngine.GUI;
using GUILayout = UnityEngine.GUILayout;
using KeyCode = UnityEngine.KeyCode;
using Rect = UnityEngine.Rect;

public class VRScreen : MonoBehaviour
{
	public NewMainMenu MainMenu;
	
	private GUISVR settings;
	/// <summary>
	/// Only feeds IsActive; Update is gated by the menu state instead.
	/// </summary>
	private bool inUse = false;
	/// <summary>
	/// When set, the next HandleInput call clears it and returns without reading keys, so an Escape
	/// seen in that frame does not close the window.
	/// </summary>
	private bool skipInputOneFrame = false;

	// Window
	private GarlavexWindow guiWindow;
	private GarlavexLabel guiWindowTitle;
	private GarlavexLabel guiLevelListBackground;
	private GarlavexScrollview guiLevelList;
	private GarlavexLabel guiLevelInfoBackground;
	private GarlavexLabel guiLevelInfoTitle;
	private GarlavexLabel guiLevelInfoDescription;
	private GarlavexLabel guiLevelInfoStatsText;
	private GarlavexLabel guiLevelInfoStatsData;
	private GarlavexButton guiBackButton;
	private GarlavexButton guiBrowseShipButton;
	private GarlavexButton guiPlayButton;
	
	/********** Private Attributes  **********/
	
	/// <summary>
	/// Is there a child dialog open?
	/// </summary>
	private bool childDialogOpen
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this screen is active.
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool IsActive
	{
		get { return inUse; }
	}
	
	/********** Public methods  **********/
	
	/// <summary>
	/// Shows the VR window interface.
	/// </summary>
	public void Show()
	{
		inUse = true;
		// Arms the one-frame skip, so the window cannot be closed by Escape on the first input
		// check after it opens.
		skipInputOneFrame = true;
		FindAllLevels();
		
		// The widgets must exist before UpdateGUIPosition writes their positions, and each Show
		// replaces the previous widget objects with new ones.
		CreateGUIObjects();
		UpdateGUIPosition();
		
		GarlavexWidgetManager.AddWidget(guiWindow);
	}

	/// <summary>
	/// Hides the VR window interface.
	/// </summary>
	public void Hide()
	{
		inUse = false;
		// Switching the menu back to Main also stops Update from handling this screen, because
		// Update returns early unless the state is VR.
		MainMenu.SetState(NewMainMenu.MenuState.Main);
		
		GarlavexWidgetManager.RemoveWidget(guiWindow);

	}
	
	/// <summary>
	/// Closes the window.
	/// </summary>
	private void CloseWindow()
	{
		// Plays the menu's back sound, then hides; this is the path Escape takes.
		MainMenu.BackSound.Play();
		Hide();
	}
	
	/********** Unity Methods  **********/
	
	private void Start()
	{
		settings = MainMenu.VRScreenData;
	}
	
	private void Update()
	{
		// Assumes Show has already built the widgets whenever the state is VR, because
		// UpdateGUIPosition writes to them without checks.
		if (MainMenu.CurrentState!=NewMainMenu.MenuState.VR)
		{
			return;
		}

		HandleInput();
		UpdateGUIPosition();
	}
	
	/********** Private methods  **********/
	
	/// <summary>
	/// Handles the input events.
	/// </summary>
	private void HandleInput()
	{
		if (childDialogOpen)
		{
			skipInputOneFrame = true;
			return;
		}
		if (skipInputOneFrame)
		{
			skipInputOneFrame = false;
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseWindow();
		}
	}
	
	/// <summary>
	/// Creates the GUI objects.
	/// </summary>
	private void CreateGUIObjects()
	{
		// NewMainMenu's helpers create each widget from its entry in the settings; positions are
		// set separately, in UpdateGUIPosition.
		guiWindow = NewMainMenu.Window(settings.Window);

		guiWindowTitle = NewMainMenu.Label(settings.Title);
		guiLevelListBackground = NewMainMenu.Label(settings.LevelListBackground);
		guiLevelList = NewMainMenu.ScrollView(settings.LevelList);
		guiLevelInfoBackground = NewMainMenu.Label(settings.LevelInfoBackground);
		guiLevelInfoTitle = NewMainMenu.Label(settings.LevelInfoTitle);
		guiLevelInfoDescription = NewMainMenu.Label(settings.LevelInfoDescription);
		guiLevelInfoStatsText = NewMainMenu.Label(settings.LevelInfoStatsText);
		guiLevelInfoStatsData = NewMainMenu.Label(settings.LevelInfoStatsData);
		guiBackButton = NewMainMenu.Button(settings.BackButton);
		guiBrowseShipButton = NewMainMenu.Button(settings.BrowseShipButton);
		guiPlayButton = NewMainMenu.Button(settings.PlayButton);
		
		guiWindow.AddWidget(guiWindowTitle);
		
		guiWindow.AddWidget(guiLevelListBackground);
		guiWindow.AddWidget(guiLevelInfoBackground);
		guiWindow.AddWidget(guiLevelList);
		guiWindow.AddWidget(guiLevelInfoTitle);
		guiWindow.AddWidget(guiLevelInfoDescription);
		guiWindow.AddWidget(guiLevelInfoStatsText);
		guiWindow.AddWidget(guiLevelInfoStatsData);
		guiWindow.AddWidget(guiBackButton);
		guiWindow.AddWidget(guiBrowseShipButton);
		guiWindow.AddWidget(guiPlayButton);
				
	}
	
	/// <summary>
	/// Updates the GUI objects position and size in the screen.
	/// </summary>
	private void UpdateGUIPosition()
	{
		// Runs on every Update, so each rectangle is recomputed from its Position setting through
		// NewMainMenu.Position every frame rather than once.
		guiWindow.position = NewMainMenu.Position(settings.Window.Position);
		guiWindowTitle.position = NewMainMenu.Position(settings.Title.Position);
		guiLevelListBackground.position = NewMainMenu.Position(settings.LevelListBackground.Position);
		guiLevelList.position = NewMainMenu.Position(settings.LevelList.Position);
		guiLevelInfoBackground.position = NewMainMenu.Position(settings.LevelInfoBackground.Position);
		guiLevelInfoTitle.position = NewMainMenu.Position(settings.LevelInfoTitle.Position);
		guiLevelInfoDescription.position = NewMainMenu.Position(settings.LevelInfoDescription.Position);
		guiLevelInfoStatsText.position = NewMainMenu.Position(settings.LevelInfoStatsText.Position);
		guiLevelInfoStatsData.position = NewMainMenu.Position(settings.LevelInfoStatsData.Position);
		guiBackButton.position = NewMainMenu.Position(settings.BackButton.Position);
		guiBrowseShipButton.position = NewMainMenu.Position(settings.BrowseShipButton.Position);
		guiPlayButton.position = NewMainMenu.Position(settings.PlayButton.Position);
	}

	/// <summary>
	/// Finds all levels and show them in the list.
	/// </summary>
	private void FindAllLevels()
	{

	}
	
}
