/*
 * Shows the end-of-chapter screen. The static ShowResults stores the finished ship and the run's
 * stats in static fields, then loads the results scene. Start on that scene's instance reads those
 * fields, snapshots the main camera and builds the widget tree. Show renders the ship preview and
 * one thumbnail per available module, then adds the window. Hide pulls the window while the browse
 * dialog or ship builder is open, and ShipChanged or a cancel brings it back. Update re-applies
 * styles and layout every frame and reads keys, and ChangeLevel frees textures and widgets before
 * the next chapter's intro.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ResultsScreen : MonoBehaviour
{
	/// <summary>
	/// Outside demo mode, the shown chapter number is completedLevelIndex plus this value; e.g.
	/// completedLevelIndex 3 is shown as "Chapter 2".
	/// </summary>
	private const int levelIndexAdjustment = -1;

	/// <summary>
	/// These statics outlive the scene load, so ShowResults writes them before loading and the new
	/// scene's instance reads them in Start.
	/// </summary>
	private static int completedLevelIndex;
	private static int nextLevelIndex;
	private static int pickupsFound;
	private static int maxPickups;
	private static TimeSpan completionTime;
	private static bool completedForFirstTime;

	/// <summary>
	/// Loaded on the first Start and kept across scene loads because it is static.
	/// </summary>
	private static GUIData_ResultsScreen settings;
	
	public Transform ShipRenderPosition;
	public Transform ModuleRenderPosition;
	public ShipBuilder ShipBuilder;
	public Camera MainCamera;
	
	/// <summary>
	/// Kept disabled so it only draws when ShipPreview renders through it by hand.
	/// </summary>
	private Camera previewCamera;
	private RenderTexture previewTexture;
	/// <summary>
	/// Side length in pixels of each square module thumbnail and its render texture.
	/// </summary>
	public int ItemSize = 32;
	private SaveLoadDialog browseDialog;

	/// <summary>
	/// Main camera state captured in SetupCamera so it can be put back after the builder or dialog
	/// returns.
	/// </summary>
	private Vector3 cameraPosition;
	private Quaternion cameraRotation;
	private bool cameraOrthographic;
	private float cameraOrthographicSize;
	private bool skipInputOneFrame;
	
	private GarlavexWindow guiWindow;
	private GarlavexBox guiWindowFrame;
	private GarlavexLabel guiHeading;
	private GarlavexBox guiPreviewArea;
	private GarlavexBox guiStatsFrame;
	private GarlavexLabel guiStatsHeading;
	private GarlavexLabel guiStatsText;
	private GarlavexLabel guiStatsNumbers;
	private GarlavexBox guiStatsMedal;
	private GarlavexBox guiStatsBestTimeMedal;
	private GarlavexBox guiPartsFrame;
	private GarlavexLabel guiPartsHeader;
	private List<CollectedModule> collectedModules;
	private List<RenderTexture> renderTextures;
	private GarlavexButton guiNextButton;
	private GarlavexButton guiReplayButton;
	private GarlavexButton guiMenuButton;
	private GarlavexButton guiBrowseButton;
	private GarlavexButton guiEditButton;
	private GarlavexToggle guiUseTimer;
	
	/// <summary>
	/// Throws on a null ship before any static is touched, so a failed call leaves the previous
	/// results untouched.
	/// </summary>
	public static void ShowResults(ShipBlueprint currentShip, int completedLevelIndex, int nextLevelIndex, int pickupsFound, int maxPickups, TimeSpan completionTime, bool completedForFirstTime)
	{
		if (currentShip == null)
			throw new ArgumentNullException("currentShip");
		
		AutomaticShipLoader.ShipToUseInNextLevel = currentShip;
		ResultsScreen.completedLevelIndex = completedLevelIndex;
		ResultsScreen.nextLevelIndex = nextLevelIndex;
		ResultsScreen.pickupsFound = pickupsFound;
		ResultsScreen.maxPickups = maxPickups;
		ResultsScreen.completionTime = completionTime;
		ResultsScreen.completedForFirstTime = completedForFirstTime;
		
		Application.LoadLevel("ResultsScreen");
	}
	
	/// <summary>
	/// Order matters: SetupGUI creates the widgets that UpdateGUI styles, and UpdateGUI gives the
	/// preview box the size and padding that Show needs to size its texture.
	/// </summary>
	private void Start()
	{
		if (AutomaticShipLoader.ShipToUseInNextLevel == null)
			throw new InvalidOperationException("Can only use the ResultsScreen object if a ship for the next level is set. Use ResultsScreen.ShowResults to set it.");
		
		Utility.EnsureOneInstance<ResultsScreen>();
		if (settings == null)
			settings = Resources.Load("Data/ResultsScreenData", typeof(GUIData_ResultsScreen)) as GUIData_ResultsScreen;
			
		skipInputOneFrame = false;
		SetupCamera();
		SetupGUI();
		UpdateGUI();
		MusicHandler.StartMusic();
		Show();
	}

	/// <summary>
	/// Texture size is the preview box minus its padding, e.g. a 300-wide box with 10 on each side
	/// gives 280. The old texture is released first, so repeated Show calls don't pile up textures.
	/// </summary>
	private void RenderShipPreview()
	{
		RectOffset padding = guiPreviewArea.style.padding;
		int width = (int)(guiPreviewArea.width - padding.horizontal);
		int height = (int)(guiPreviewArea.height - padding.vertical);
		
		if (previewTexture != null)
		{
			previewTexture.Release();
			Destroy(previewTexture);
		}
		previewTexture = new RenderTexture(width, height, 24);
		ShipPreview.RenderShipPreview(previewTexture, previewCamera, AutomaticShipLoader.ShipToUseInNextLevel, ShipRenderPosition.position);
		guiPreviewArea.content = new GUIContent(previewTexture);
	}
	
	/// <summary>
	/// A solid clear colour of Color.clear gives the previews a transparent background.
	/// </summary>
	private void SetupCamera()
	{
		previewCamera = Utility.CreateComponent<Camera>("ResultsScreenPreviewCamera");
		previewCamera.enabled = false;
		previewCamera.orthographic = true;
		previewCamera.clearFlags = CameraClearFlags.SolidColor;
		previewCamera.backgroundColor = Color.clear;
		
		cameraPosition = MainCamera.transform.position;
		cameraRotation = MainCamera.transform.rotation;
		cameraOrthographic = MainCamera.orthographic;
		cameraOrthographicSize = MainCamera.orthographicSize;
	}

	private void SetupGUI()
	{
		guiWindowFrame = new GarlavexBox();
		guiHeading = new GarlavexLabel();
		guiPreviewArea = new GarlavexBox();
		guiStatsFrame = new GarlavexBox();
		guiStatsHeading = new GarlavexLabel();
		guiStatsText = new GarlavexLabel();
		guiStatsNumbers = new GarlavexLabel();
		guiStatsMedal = new GarlavexBox();
		guiStatsBestTimeMedal = new GarlavexBox();
		guiPartsFrame = new GarlavexBox();
		guiPartsHeader = new GarlavexLabel();
		guiNextButton = new GarlavexButton();
		guiReplayButton = new GarlavexButton();
		guiMenuButton = new GarlavexButton();
		guiBrowseButton = new GarlavexButton();
		guiEditButton = new GarlavexButton();
		guiUseTimer = new GarlavexToggle();
		
		int levelIndex;
		int levelID;
		
		// In demo mode the level ID comes from Demo.ConvertToLevelID and the shown index is one
		// less. Otherwise the ID equals completedLevelIndex.
		if (Demo.IsDemo)
		{
			levelID = Demo.ConvertToLevelID(completedLevelIndex);
			levelIndex = levelID + levelIndexAdjustment;
		}
		else
		{
			levelIndex = completedLevelIndex + levelIndexAdjustment;
			levelID = levelIndex - levelIndexAdjustment;
		}
		
		string formattedTime = Utility.FormatTime(completionTime);
		
		guiWindowFrame.content = GUIContent.none;
		guiHeading.content = new GUIContent("Chapter Finished!");
		guiPreviewArea.content = GUIContent.none;
		guiStatsFrame.content = GUIContent.none;
		guiStatsHeading.content = new GUIContent("Chapter " + (levelIndex) + " results");
		guiStatsText.content = new GUIContent("Pickups:\n" +
		                        "Time:");
		guiStatsNumbers.content = new GUIContent(pickupsFound + "/" + maxPickups + "\n" +
		                        formattedTime);
		guiStatsBestTimeMedal.content = GUIContent.none;
		guiStatsBestTimeMedal.style = new GUIStyle();
		
		// Medal tables are read at levelID - 2, e.g. levelID 3 reads entry 1, so levelID must be
		// at least 2.
		TimeSpan goldTime = SteamService.timeTable.Gold[levelID - 2].ToTimeSpan();
		TimeSpan silverTime = SteamService.timeTable.Silver[levelID - 2].ToTimeSpan();

		// Gold wins if the time is at or under the gold limit, otherwise silver if at or under the
		// silver limit. E.g. 1:05 against gold 1:00 and silver 1:20 earns silver. Equal times
		// count.
		if (completionTime <= goldTime)
		{
			guiStatsMedal.content = new GUIContent(settings.GoldMedal, TimedTooltip.TooltipPrefix+ "Gold medal awarded at: " + Utility.FormatTime(goldTime));
		}
		else if (completionTime <= silverTime)
		{
			guiStatsMedal.content = new GUIContent(settings.SilverMedal, TimedTooltip.TooltipPrefix+ "Silver medal awarded at: " + Utility.FormatTime(silverTime));
		}
		else
		{
			guiStatsMedal.content = GUIContent.none;
		}
		
		guiStatsMedal.style = new GUIStyle();
		
		// Only a repeat completion adds a best-time row. Each label gets its own line, so the text
		// and numbers columns stay aligned and the second medal sits on that row.
		if (!completedForFirstTime)
		{
			TimeSpan bestTime = Profiles.GetBestTime(completedLevelIndex);
			guiStatsText.content.text += "\n" +
			               "Best time:";
			guiStatsNumbers.content.text += "\n" +
			                  Utility.FormatTime(bestTime);
			if (bestTime <= goldTime)
			{
				guiStatsBestTimeMedal.content = new GUIContent(settings.GoldMedal, TimedTooltip.TooltipPrefix+ "Gold medal awarded at: " + Utility.FormatTime(goldTime));
			}
			else if (bestTime <= silverTime)
			{
				guiStatsBestTimeMedal.content = new GUIContent(settings.SilverMedal, TimedTooltip.TooltipPrefix+ "Silver medal awarded at: " + Utility.FormatTime(silverTime));
			}
			else
			{
				guiStatsBestTimeMedal.content = GUIContent.none;
			}
		}
		
		guiPartsFrame.content = GUIContent.none;
		guiPartsHeader.content = new GUIContent("Total Parts");
		// The buttons carry no text, since their look comes from enabledStyle in UpdateGUI. Only
		// the prefixed tooltip is set here.
		guiNextButton.content = new GUIContent(string.Empty, (TimedTooltip.TooltipPrefix + settings.NextTooltip));
		guiReplayButton.content = new GUIContent(string.Empty, (TimedTooltip.TooltipPrefix + settings.ReplayTooltip));
		guiMenuButton.content = new GUIContent(string.Empty, (TimedTooltip.TooltipPrefix + settings.MenuTooltip));
		guiBrowseButton.content = new GUIContent(string.Empty, (TimedTooltip.TooltipPrefix + settings.BrowseTooltip));
		guiEditButton.content = new GUIContent(string.Empty, (TimedTooltip.TooltipPrefix + settings.EditTooltip));
		guiUseTimer.content = new GUIContent(settings.UseTimerText, (TimedTooltip.TooltipPrefix + settings.UseTimerTooltip));
		guiUseTimer.toggleValue = GameTimer.Visible;
				
		guiNextButton.Pressed += NextButtonPressed;
		guiReplayButton.Pressed += ReplayButtonPressed;
		guiMenuButton.Pressed += MenuButtonPressed;
		guiBrowseButton.Pressed += BrowseButtonPressed;
		guiEditButton.Pressed += EditButtonPressed;
		guiUseTimer.ValueChanged += guiUseTimer_ValueChanged;
		
		// The window frame is added first so the later widgets are drawn over it.
		guiWindow = new GarlavexWindow();
		guiWindow.AddWidget(guiWindowFrame);
		guiWindow.AddWidget(guiHeading);
		guiWindow.AddWidget(guiPreviewArea);
		guiWindow.AddWidget(guiStatsFrame);
		guiWindow.AddWidget(guiStatsHeading);
		guiWindow.AddWidget(guiStatsText);
		guiWindow.AddWidget(guiStatsNumbers);
		guiWindow.AddWidget(guiStatsMedal);
		guiWindow.AddWidget(guiStatsBestTimeMedal);
		guiWindow.AddWidget(guiPartsFrame);
		guiWindow.AddWidget(guiPartsHeader);
		guiWindow.AddWidget(guiNextButton);
		guiWindow.AddWidget(guiReplayButton);
		guiWindow.AddWidget(guiMenuButton);
		guiWindow.AddWidget(guiUseTimer);

		// Browse and Edit are shown only once unlocked. Outside demo mode that means
		// completedLevelIndex of 5 or more, or level 4 already completed. In demo mode it means 4
		// or more, or level 3 completed. E.g. finishing level 3 in the full game hides them unless
		// level 4 is already done.
		int arrayIndex = completedLevelIndex - 1;
		bool buttonsEnabled = false;
		
		if (!Demo.IsDemo)
		{
			if (arrayIndex > 3 || Profiles.IsLevelCompleted(4))
				buttonsEnabled = true;
		}
		
		if (Demo.IsDemo)
		{
			if (arrayIndex > 2 || Profiles.IsLevelCompleted(3))
				buttonsEnabled = true;
		}
		
		if (buttonsEnabled)
		{
			guiWindow.AddWidget(guiBrowseButton);
			guiWindow.AddWidget(guiEditButton);
		}
		
		// Loading a ship goes through ShipChanged, and cancelling just shows the window again.
		browseDialog = new SaveLoadDialog();
		browseDialog.OnShipLoaded += ShipChanged;
		browseDialog.OnCanceled += BrowseDialogCanceled;
	}

	/// <summary>
	/// Saves the choice in the profile and applies it to the timer at once.
	/// </summary>
	private void guiUseTimer_ValueChanged(IGarlavexWidget sender, bool value)
	{
		Profiles.UseTimer(value);
		GameTimer.Visible = value;
	}
	
	/// <summary>
	/// Runs from Start and then every frame, so styles follow the current skin and the window stays
	/// centred. E.g. a 1280-wide screen and an 800-wide window give x = 240.
	/// </summary>
	private void UpdateGUI()
	{
		guiWindowFrame.style = settings.CurrentSkin.FindStyle("WindowBG");
		guiHeading.style = settings.CurrentSkin.FindStyle("HeaderDialog");
		guiPreviewArea.style = settings.CurrentSkin.FindStyle("BoxWindow");
		guiStatsFrame.style = settings.CurrentSkin.FindStyle("BoxWindow");
		guiStatsHeading.style = settings.CurrentSkin.FindStyle("ResultsHeader");
		guiStatsText.style = settings.CurrentSkin.FindStyle("label");
		guiStatsNumbers.style = settings.CurrentSkin.FindStyle("label");
		guiPartsFrame.style = settings.CurrentSkin.FindStyle("ResultPartsFrame");
		guiUseTimer.style = settings.CurrentSkin.FindStyle(settings.UseTimerStyle);
		
		guiPartsHeader.style = guiStatsHeading.style;
		guiNextButton.enabledStyle = settings.CurrentSkin.FindStyle(settings.NextButtonStyle);
		guiReplayButton.enabledStyle = settings.CurrentSkin.FindStyle(settings.ReplayButtonStyle);
		guiMenuButton.enabledStyle = settings.CurrentSkin.FindStyle(settings.MenuButtonStyle);
		guiBrowseButton.enabledStyle = settings.CurrentSkin.FindStyle(settings.BrowseShipsButtonStyle);
		guiEditButton.enabledStyle = settings.CurrentSkin.FindStyle(settings.EditButtonStyle);
			
		RectOffset padding = guiWindowFrame.style.padding;
		Rect area = new Rect(0, 0, settings.WindowWidth - padding.horizontal, settings.WindowHeight - padding.vertical);

		guiWindowFrame.position = new Rect(0, 0, settings.WindowWidth, settings.WindowHeight);
		guiWindow.position = new Rect((GarlavexWidgetManager.Width - settings.WindowWidth) / 2f, (GarlavexWidgetManager.Height - settings.WindowHeight) / 2f, settings.WindowWidth, settings.WindowHeight);
		
		// The title height is measured from a fixed sample string at the inner width, not from the
		// heading's own text.
		float heightOfTitle = guiHeading.style.CalcHeight(new GUIContent("SaveLoad Ship As"), area.width);
		guiHeading.position = new Rect(0, 0, area.width, heightOfTitle);
		guiPreviewArea.position = settings.PreviewArea;
		guiStatsFrame.position = settings.StatsFrame;
		guiStatsHeading.position = settings.StatsHeader;
		guiStatsText.position = settings.StatsText;
		guiStatsNumbers.position = settings.StatsNumbers;
		guiNextButton.position = settings.NextButton;
		guiReplayButton.position = settings.ReplayButton;
		guiMenuButton.position = settings.MenuButton;
		guiBrowseButton.position = settings.BrowseShipsButton;
		guiEditButton.position = settings.EditButton;
		guiUseTimer.position = settings.UseTimerPosition;
		
		// The medal goes to the right of the measured numbers text plus MedalPaddingX, sized like
		// the gold medal texture. The best-time medal is the same box moved down by
		// MedalRowOffset.
		Vector2 numbersSize = guiStatsNumbers.style.CalcSize(guiStatsNumbers.content);
		Rect medalRect = new Rect(guiStatsNumbers.x, guiStatsNumbers.y, settings.GoldMedal.width, settings.GoldMedal.height);
		medalRect.x += numbersSize.x + settings.MedalPaddingX;
		medalRect.y += settings.MedalPaddingY;

		guiStatsMedal.position = medalRect;
		medalRect.y += settings.MedalRowOffset;
		guiStatsBestTimeMedal.position = medalRect;
		guiPartsFrame.position = settings.PartsFrame;
		guiPartsHeader.position = new Rect(guiPartsFrame.x, guiPartsFrame.y, settings.PartsHeader.Width, settings.PartsHeader.Height);
	}
	
	/// <summary>
	/// Lays out thumbnails in a grid starting below the parts header: index % rows gives the column
	/// and index / rows gives the row. E.g. rows 4, size 32 and offset 4 put index 5 at (+36, +36).
	/// </summary>
	private void RenderCollectedParts()
	{
		List<ShipModuleSB> modules = GetSortedModules();
		GUIStyle boxStyle = settings.CurrentSkin.FindStyle("ResultsPartBox");
		GUIStyle textStyle = settings.CurrentSkin.FindStyle("ResultsPartBoxText");
		RectOffset framePadding = guiPartsFrame.style.padding;
		int rows = settings.PartRows;
		int size = ItemSize;

		RenderModules(modules, size);
		
		// Show can run many times, so the previous box and label widgets are removed from the
		// window before new ones are built.
		CleanupCollectedModules();
		collectedModules = new List<CollectedModule>(modules.Count);
		int x = (int)(guiPartsFrame.x + framePadding.left);
		int y = (int)(guiPartsFrame.y + framePadding.top + guiPartsHeader.height);

		for (int index = 0; index < modules.Count; index++)
		{
			// renderTextures[index] matches modules[index] because RenderModules fills its list in
			// the same order.
			CollectedModule collectedModule = new CollectedModule(guiWindow, renderTextures[index], boxStyle, textStyle);
			int xOffset = x + index % rows * (size + settings.PartsOffset);
			int yOffset = y + index / rows * (size + settings.PartsOffset);
			collectedModule.Position = new Point(xOffset, yOffset);
			collectedModule.Size = size;
			// Replaces the count of 1 set in the constructor with the profile's total for this
			// module.
			collectedModule.ModuleCount = Profiles.ModuleTracker.GetTotalModuleCount(modules[index]);
			collectedModules.Add(collectedModule);
		}
	}

	/// <summary>
	/// Frees the previous thumbnails, then renders one square texture per module through the hidden
	/// preview camera.
	/// </summary>
	private void RenderModules(List<ShipModuleSB> modules, int boxSize)
	{
		CleanupModuleRenderTextures();
		renderTextures = new List<RenderTexture>(modules.Count);
		
		foreach (ShipModuleSB module in modules)
		{
			RenderTexture renderTexture = new RenderTexture(boxSize, boxSize, 24);
			renderTextures.Add(renderTexture);
			ShipPreview.RenderModulePreview(renderTexture, previewCamera, module, ModuleRenderPosition.position);
		}
	}
	
	/// <summary>
	/// Keeps the order returned by Profiles.GetAvailableModules; no sorting happens here.
	/// </summary>
	private List<ShipModuleSB> GetSortedModules()
	{
		List<ShipBuilderModuleTracker.Module> trackerList = Profiles.GetAvailableModules();
		List<ShipModuleSB> list = new List<ShipModuleSB>(trackerList.Count);
		foreach (ShipBuilderModuleTracker.Module m in trackerList)
		{
			list.Add(m.ShipModule);
		}
		return list;
	}

	/// <summary>
	/// The dialog is updated before DoInput, so its InUse state is current when input is checked.
	/// </summary>
	private void Update()
	{
		UpdateGUI();
		browseDialog.Update();
		DoInput();
	}

	private void DoInput()
	{
		// While another screen owns input, the flag stays set, so the first frame after it closes
		// is also ignored.
		if (browseDialog.InUse || ShipBuilder.InBuildMode)
		{
			skipInputOneFrame = true;
			return;
		}
		
		if (skipInputOneFrame) //input would be registered for the back buttom even though they haven't even seen
		{	//the results screen
			skipInputOneFrame = false;
			return;
		}

		// Return acts like the Next button. Escape acts like the Menu button and loads scene index
		// 1.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			ChangeLevel(nextLevelIndex);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(1);
		}
	}

	private void NextButtonPressed(IGarlavexWidget sender)
	{
		ChangeLevel(nextLevelIndex);
	}
	
	private void ReplayButtonPressed(IGarlavexWidget sender)
	{
		// Replays by sending the completed index back through ChangeLevel.
		ChangeLevel(completedLevelIndex);
	}
	
	private void MenuButtonPressed(IGarlavexWidget sender)
	{
		Application.LoadLevel(1);
	}
	
	private void BrowseButtonPressed(IGarlavexWidget sender)
	{
		// The window stays hidden until the dialog calls ShipChanged or BrowseDialogCanceled.
		browseDialog.ShowBrowseDialog(ShipBuilder, true, false, AutomaticShipLoader.ShipToUseInNextLevel);
		Hide();
	}
	
	private void EditButtonPressed(IGarlavexWidget sender)
	{
		// Captures the current view as the builder's background before the results window is
		// hidden. The builder returns the edited blueprint through ShipChanged.
		Texture2D currentScreenImage = ShipBuilder.RenderBackgroundImage(Camera.mainCamera);
		ShipBuilder.EnterBuilderMode(ShipChanged, AutomaticShipLoader.ShipToUseInNextLevel, null, false, currentScreenImage);
		Hide();
	}
	
	private void BrowseDialogCanceled()
	{
		Show();
	}
	
	/// <summary>
	/// Stores the new ship for the next level, puts back the main camera state from SetupCamera,
	/// and Show re-renders the preview for that ship.
	/// </summary>
	private void ShipChanged(ShipBlueprint loadedShipBlueprint)
	{
		AutomaticShipLoader.ShipToUseInNextLevel = loadedShipBlueprint;
		
		MainCamera.transform.position = cameraPosition;
		MainCamera.transform.rotation = cameraRotation;
		
		MainCamera.orthographic = cameraOrthographic;
		MainCamera.orthographicSize = cameraOrthographicSize;
		
		Show();
	}

	/// <summary>
	/// The intro is requested first, then textures and widgets are freed.
	/// </summary>
	private void ChangeLevel(int levelIndex)
	{	
		LevelIntroText.ShowIntro(levelIndex);
		Cleanup();
	}

	private void Hide()
	{
		GarlavexWidgetManager.RemoveWidget(guiWindow);
	}
	
	/// <summary>
	/// Re-renders both the ship preview and the module thumbnails on every show, so they reflect a
	/// changed ship. Then it resets the camera pose and adds the window.
	/// </summary>
	private void Show()
	{
		Cursor.Visible = true;
		
		RenderShipPreview();
		RenderCollectedParts();
		MainCamera.transform.position = cameraPosition;
		MainCamera.transform.rotation = cameraRotation;
		GarlavexWidgetManager.AddWidget(guiWindow);
	}
	
	/// <summary>
	/// Removes each thumbnail's widgets from the window. The list itself is then replaced by the
	/// caller.
	/// </summary>
	private void CleanupCollectedModules()
	{
		if (collectedModules != null)
		{
			foreach (CollectedModule module in collectedModules)
			{
				module.Cleanup();
			}
			collectedModules.Clear();
		}
	}
	
	/// <summary>
	/// Releases and destroys each thumbnail texture. A null list, before the first render, is
	/// skipped.
	/// </summary>
	private void CleanupModuleRenderTextures()
	{
		if (renderTextures != null)
		{
			foreach (RenderTexture texture in renderTextures)
			{
				texture.Release();
				Destroy(texture);
			}
			renderTextures.Clear();
		}
	}
	
	/// <summary>
	/// Frees everything Show created: thumbnail widgets, thumbnail textures, the preview texture
	/// and the window.
	/// </summary>
	private void Cleanup()
	{
		CleanupCollectedModules();
		CleanupModuleRenderTextures();
		previewTexture.Release();
		Destroy(previewTexture);
		GarlavexWidgetManager.RemoveWidget(guiWindow);
	}
	
	/// <summary>
	/// One thumbnail cell: an image box with a count label laid over the same square, both added to
	/// the parent window on construction and removed again by Cleanup.
	/// </summary>
	private class CollectedModule
	{
		private GarlavexBox guiBox;
		private GarlavexLabel guiText;
		private GarlavexWindow parentWindow;
		private int moduleCount;

		public CollectedModule(GarlavexWindow parentWindow, Texture moduleImage, GUIStyle boxStyle, GUIStyle textStyle)
		{
			this.parentWindow = parentWindow;
			this.guiBox = new GarlavexBox();
			this.guiText = new GarlavexLabel();
			this.moduleCount = 1;
			
			guiBox.content = new GUIContent(moduleImage);
			guiText.content = new GUIContent(moduleCount.ToString());
			guiBox.style = boxStyle;
			guiText.style = textStyle;
			
			parentWindow.AddWidget(guiBox);
			parentWindow.AddWidget(guiText);
		}

		/// <summary>
		/// The setter keeps the label text in step with the stored count.
		/// </summary>
		public int ModuleCount
		{
			get { return moduleCount; }
			set
			{
				moduleCount = value;
				guiText.content.text = moduleCount.ToString();
			}
		}
		
		/// <summary>
		/// Moves the box and the label to the same point. The getter reads only the box.
		/// </summary>
		public Point Position
		{
			get { return new Point((int)guiBox.x, (int)guiBox.y); }
			set
			{
				guiBox.x = value.x;
				guiBox.y = value.y;
				guiText.x = value.x;
				guiText.y = value.y;
			}
		}
		
		/// <summary>
		/// Sets both widgets to the same square, so the count label covers the whole thumbnail.
		/// </summary>
		public int Size
		{
			get { return (int)guiBox.width; }
			set
			{
				guiBox.width = value;
				guiBox.height = value;
				guiText.width = value;
				guiText.height = value;
			}
		}
		
		public void Cleanup()
		{
			parentWindow.RemoveWidget(guiBox);
			parentWindow.RemoveWidget(guiText);
		}
	}
}
