using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A GUI that the player can bring up to edit stored profiles.
/// Good to use after the game has been booted in the main menu.
/// Can also be used at any other time from the "Pause"-dialog.
/// </summary>
public class ManageProfiles
{
  /// <summary>
  /// Constructs the GUI.
  /// </summary>
  /// <param name="guiSettings">Style and position settings</param>
  public ManageProfiles(GUIData_ManageProfiles guiSettings)
  {
    settings = guiSettings;
    enabled = false;
    // Each list row's toggle maps to the profile it shows and its row index.
    profiles = new Dictionary<GarlavexToggle, ListItem>();
    CreateGUIObjects();
  }

  /// <summary>
  /// A read-only object for holding information about a profile.
  /// </summary>
  private class ListItem
  {
    /// <summary>
    /// Creates the list item for holding information about a profile.
    /// </summary>
    /// <param name="index">A profiles index in the profile list.</param>
    /// <param name="profile">The actual profile that the list item represents.</param>
    public ListItem(int index, PlayerProfile profile)
    {
      Index = index;
      Profile = profile;
    }

    /// <summary>
    /// The index in the list of profiles.
    /// </summary>
    public int Index;

    /// <summary>
    /// The profile that this list item represents.
    /// </summary>
    public PlayerProfile Profile;
  }

  /// <summary>
  /// The delegate for showing that the profile manager has been closed.
  /// </summary>
  public event Action Closed;

  /// <summary>
  /// Output whether the profile manager is enabled or not.
  /// </summary>
  public bool Enabled
  {
    get { return enabled; }
  }

  /// <summary>
  /// Show the profile manager to allow the player to edit and select profiles.
  /// </summary>
  public void Show()
  {
    // Show is also how this manager comes back after the create/copy dialog. It clears both
    // temporary flags and rebuilds the list, so a new or copied profile appears.
    GarlavexWidgetManager.AddWidget(window);
    enabled = true;
    temporaryHidden = false;
    disableInput = false;
    LoadProfiles();
  }

  /// <summary>
  /// Make sure the profile manager does not prevent further input from the player.
  /// </summary>
  public void Hide()
  {
    enabled = false;
    GarlavexWidgetManager.RemoveWidget(window);

    if (Closed != null)
    {
      // Subscribers are told about every Hide, whether it came from Escape or the close button.
      Closed();
    }
  }

  /// <summary>
  /// Updates the gui, hides the gui if escape is pressed (and allowed to).
  /// </summary>
  public void Update()
  {
    // Styles and positions are refreshed every frame, including list row heights.
    UpdateGUISettings();

    // Can't press escape to close the dialog when pressing the cancel button in the
    // create/copy profile dialog.
    if (!disableHotkeysOneFrame && !temporaryHidden && !disableInput)
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        Hide();
      }
    }

    // Cleared at the end, so the suppression lasts exactly one Update.
    disableHotkeysOneFrame = false;
  }

  /// <summary>
  /// This is used in situations where the profile manager should not receive
  /// keyboard/mouse input. Hides GUI temporarily when input should not be sent to it.
  /// </summary>
  private void HideTemporary()
  {
    // Escape is ignored while temporaryHidden is set. Only Show clears it.
    temporaryHidden = true;
    GarlavexWidgetManager.RemoveWidget(window);
  }

  /// <summary>
  /// When the profile manager is opened this method is called to show
  /// the names and basic information of the known profiles.
  /// </summary>
  private void LoadProfiles()
  {
    // The list must be cleared first so row indices, taken from profiles.Count, start again at 0.
    ClearProfiles();

    List<PlayerProfile> profileList =
        new List<PlayerProfile>(Profiles.PlayerProfiles);

    // autoResize is off while rows are removed and back on while they are added.
    this.profileList.autoResize = true;
    foreach (PlayerProfile profile in profileList)
    {
      AddProfileToList(profile);
    }

    // The selected profile must be in the list. Otherwise FindButton returns null, and
    // SelectProfile and SelectListButton fail on it.
    SelectProfile(Profiles.SelectedProfile);
    SelectListButton(FindButton(Profiles.SelectedProfile));
  }

  /// <summary>
  /// Called when the profile item button is clicked, causes selection of the profile.
  /// </summary>
  /// <param name="sender">The button that was pressed.</param>
  /// <param name="value">The value of the widget (toggled or not).</param>
  private void ProfileItemClick(IGarlavexWidget sender, bool value)
  {
    GarlavexToggle button = sender as GarlavexToggle;
    if (disableInput)
    {
      // The toggle has already flipped from the click. Flipping it back makes the click have no
      // effect while another dialog is open.
      button.toggleValue = !button.toggleValue;
      return;
    }

    SelectListButton(sender as GarlavexToggle);
  }

  /// <summary>
  /// Called when the profile item button is double clicked, causes loading of the profile.
  /// </summary>
  /// <param name="sender">The button that was pressed.</param>
  private void ProfileItemDoubleClick(IGarlavexWidget sender)
  {
    GarlavexToggle widget = sender as GarlavexToggle;

    if (disableInput)
    {
      widget.toggleValue = !widget.toggleValue;
      return;
    }

    // A double click loads the profile and also makes it the highlighted row.
    SelectProfile(profiles[widget].Profile);
    SelectListButton(widget);
  }

  /// <summary>
  /// Called when the close button is pressed.
  /// </summary>
  /// <param name="sender">The button that sent the event.</param>
  private void CloseButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput)
    {
      return;
    }

    Hide();
  }

  /// <summary>
  /// Called when the new profile button is pressed.
  /// </summary>
  /// <param name="sender">The button that sent the event.</param>
  private void CreateNewButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput)
    {
      return;
    }

    // Zero or fewer free slots shows a message instead of the dialog. Copy uses the same check.
    if (Profiles.ProfileSlotsLeft <= 0)
    {
      ShowProfileLimitMesage();
      return;
    }

    GUIDialogs.CreateDialog.ShowCreate(CreateCopyResult, true);

    // The manager is hidden so only the create dialog gets input. CreateCopyResult brings it back,
    // whether the player accepted or cancelled.
    HideTemporary();
  }

  private void ShowProfileLimitMesage()
  {
    // Input stays blocked until MessageDialogDone runs.
    disableInput = true;
    GUIDialogs.MessageDialog.Show(MessageDialogDone, "Can't create a new profile.\n" +
        "The profile limit is reached.", "OK");
  }

  /// <summary>
  /// Called when the load button is pressed.
  /// </summary>
  /// <param name="sender">The button that sent the event.</param>
  private void LoadButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput)
    {
      return;
    }

    // This relies on currentlySelectedButton. LoadProfiles always sets it when the manager is
    // shown.
    SelectProfile(profiles[currentlySelectedButton].Profile);
    ShowProfileInfo(profiles[currentlySelectedButton].Profile);
  }

  /// <summary>
  /// Called when the copy button is pressed.
  /// </summary>
  /// <param name="sender">The button that sent the event.</param>
  private void CopyButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput)
    {
      return;
    }

    if (Profiles.ProfileSlotsLeft <= 0)
    {
      ShowProfileLimitMesage();
      return;
    }

    GUIDialogs.CreateDialog.ShowCopy(CreateCopyResult, profiles[currentlySelectedButton].Profile);
    HideTemporary();
  }

  /// <summary>
  /// Called when the delete button is pressed.
  /// </summary>
  /// <param name="sender">The button that sent the event.</param>
  private void DeleteButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput)
    {
      return;
    }

    // Input is blocked until DeleteDialogResult, so the selected row cannot change while
    // confirmation is pending.
    disableInput = true;
    PlayerProfile profile = profiles[currentlySelectedButton].Profile;
    GUIDialogs.ConfirmDialog.Show(DeleteDialogResult,
      "Are you sure you want to delete the profile named '" + profile.Name + "'?",
      "Yes", "No");
  }

  /// <summary>
  /// Called when the delete confirm dialog has a result.
  /// </summary>
  /// <param name="result">User confirmed deleting?</param>
  private void DeleteDialogResult(ConfirmDialog.Result result)
  {
    if (result == ConfirmDialog.Result.OK)
    {
      // The loaded profile never gets here, because ShowProfileInfo disables the delete button for
      // it.
      Profiles.DeleteProfile(profiles[currentlySelectedButton].Profile);
      // Rebuilding gives new toggles. LoadProfiles then selects the loaded profile's row again, so
      // currentlySelectedButton points into the new list.
      LoadProfiles();
    }

    // Input is re-enabled whether the player confirmed or declined.
    disableInput = false;
  }

  /// <summary>
  /// Called when the create/copy dialog has a result.
  /// </summary>
  /// <param name="accepted">Did the user accept the dialog?</param>
  private void CreateCopyResult(bool accepted)
  {
    // Set before Show, so the next Update ignores the Escape that may have closed the create
    // dialog.
    disableHotkeysOneFrame = true;
    Show();
  }

  /// <summary>
  /// Called when the message dialog has closed.
  /// </summary>
  private void MessageDialogDone()
  {
    disableInput = false;
  }

  /// <summary>
  /// Adds a profile to the profile list shown on GUI.
  /// </summary>
  /// <param name="profile">The profile to add to the list.</param>
  private void AddProfileToList(PlayerProfile profile)
  {
    GarlavexToggle button = new GarlavexToggle();
    // The index is the row count before this add. For example, the third profile gets index 2 and
    // its top edge at 2 * ListItemHeight.
    ListItem item = new ListItem(profiles.Count, profile);

    button.content = new GUIContent(profile.Name);
    button.style = standardListItem;

    // The row is as wide as its name in the list style.
    Vector2 size = button.style.CalcSize(button.content);

    button.position = new Rect(0, settings.ListItemHeight * item.Index, size.x, settings.ListItemHeight);
    button.toggleValue = false;
    button.ValueChanged += ProfileItemClick;
    button.DoubleClick += ProfileItemDoubleClick;
    profileList.AddWidget(button);

    profiles.Add(button, item);
  }

  /// <summary>
  /// Removes all profiles from the profile list in preparation for
  /// showing another list.
  /// </summary>
  private void ClearProfiles()
  {
    profileList.autoResize = false;
    foreach (GarlavexToggle button in profiles.Keys)
    {
      profileList.RemoveWidget(button);
    }

    profiles.Clear();
  }

  /// <summary>
  /// Seeks out the profile list item button with the specified profile.
  /// </summary>
  /// <param name="profile">The profile to seek.</param>
  /// <returns>The button representing that profile in the profile list.</returns>
  private GarlavexToggle FindButton(PlayerProfile profile)
  {
    foreach (KeyValuePair<GarlavexToggle, ListItem> item in profiles)
    {
      // Compares with ==, so the caller must pass the same profile value that the list was built
      // from.
      if (item.Value.Profile == profile)
      {
        return item.Key;
      }
    }

    return null;
  }

  /// <summary>
  /// Highlights the specified profile list item as the current selected list item.
  /// </summary>
  /// <param name="buttonToSelect">The profile list item button to select.</param>
  private void SelectListButton(GarlavexToggle buttonToSelect)
  {
    if (buttonToSelect == null)
    {
      // A null button is an error, not an empty selection. Callers must only pass rows that exist
      // in the list.
      throw new ArgumentNullException("buttonToSelect");
    }

    if (currentlySelectedButton != null)
    {
      currentlySelectedButton.toggleValue = false;
    }

    currentlySelectedButton = buttonToSelect;
    buttonToSelect.toggleValue = true;
    ShowProfileInfo(profiles[buttonToSelect].Profile);
  }

  /// <summary>
  /// Shows the information for the specified profile.
  /// </summary>
  /// <param name="profile">The profile to display information for.</param>
  private void ShowProfileInfo(PlayerProfile profile)
  {
    if (profile == null)
    {
      throw new ArgumentNullException("profile");
    }

    profileViewHeader.content.text = profile.Name;
    SetViewValues(profile.CompletedLevelCount, profile.PickupFoundCount, 0);

    // The loaded profile cannot be deleted. Any other selected row can be.
    if (profile == Profiles.SelectedProfile)
    {
      deleteButton.buttonEnabled = false;
    }
    else
    {
      deleteButton.buttonEnabled = true;
    }
  }

  /// <summary>
  /// Marks the specified profile as selected and updates the GUI to show this.
  /// </summary>
  /// <param name="profile">The profile to select.</param>
  private void SelectProfile(PlayerProfile profile)
  {
    // The profile is selected by name, so names must be unique. CreateProfileDialog enforces this.
    Profiles.SelectProfile(profile.Name);
    GarlavexToggle newLoadedProfileButton = FindButton(profile);

    // The old loaded row goes back to the normal style before the new row is marked.
    if (loadedProfileButton != null)
    {
      loadedProfileButton.style = standardListItem;
    }

    loadedProfileButton = newLoadedProfileButton;
    // The profile must have a row in the current list, or this dereferences null.
    loadedProfileButton.style = loadedListItem;
  }

  /// <summary>
  /// Updates the information displayed for the currently selected profile.
  /// </summary>
  private void SetViewValues(int completedLevels, int pickupsFound, int gold)
  {
    // For example, 3 cleared levels out of 10 and 5 pickups out of 20 show as "3/10" and "5/20" on
    // two lines. These line up with the two labels in profileViewLabels.
    string values = completedLevels.ToString() + "/" + Profiles.TotalLevelCount + "\n" +
        pickupsFound.ToString() + "/" + Profiles.TotalPickupCount;

    profileViewValues.content = new GUIContent(values);
  }

  /// <summary>
  /// Create the GUI objects that GUIManager will use.
  /// </summary>
  private void CreateGUIObjects()
  {
    windowFrame = new GarlavexBox();
    header = new GarlavexLabel();
    closeButton = new GarlavexButton();

    profileListBackground = new GarlavexBox();
    profileList = new GarlavexScrollview();
    createNewButton = new GarlavexButton();
    loadButton = new GarlavexButton();

    profileViewBackground = new GarlavexBox();
    profileViewHeader = new GarlavexLabel();
    profileViewLabels = new GarlavexLabel();
    profileViewValues = new GarlavexLabel();
    copyButton = new GarlavexButton();
    deleteButton = new GarlavexButton();

    windowFrame.content = GUIContent.none;
    header.content = new GUIContent("Profile Manager");
    closeButton.content = GUIContent.none;

    profileListBackground.content = GUIContent.none;
    createNewButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Create new profile");
    loadButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Load the selected profile");

    profileViewBackground.content = GUIContent.none;
    profileViewHeader.content = new GUIContent("Unnamed profile");
    profileViewLabels.content = new GUIContent("Cleared levels:\nFound pickups:");
    profileViewValues.content = GUIContent.none;
    copyButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Copy the selected profile");
    deleteButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Delete the selected profile");

    closeButton.Pressed += CloseButtonPressed;
    createNewButton.Pressed += CreateNewButtonPressed;
    loadButton.Pressed += LoadButtonPressed;
    copyButton.Pressed += CopyButtonPressed;
    deleteButton.Pressed += DeleteButtonPressed;

    window = new GarlavexWindow();
    window.AddWidget(windowFrame);
    window.AddWidget(header);
    window.AddWidget(profileListBackground);
    window.AddWidget(profileViewBackground);
    window.AddWidget(profileList);
    window.AddWidget(profileViewHeader);
    window.AddWidget(profileViewLabels);
    window.AddWidget(profileViewValues);
    window.AddWidget(closeButton);
    window.AddWidget(createNewButton);
    window.AddWidget(loadButton);
    window.AddWidget(copyButton);
    window.AddWidget(deleteButton);

    UpdateGUISettings();
  }

  /// <summary>
  /// Updates the settings the GUIManager will use.
  /// </summary>
  private void UpdateGUISettings()
  {
    windowFrame.style = settings.SkinToUse.FindStyle("WindowBG");
    header.style = settings.SkinToUse.FindStyle("HeaderDialog");

    profileListBackground.style = settings.SkinToUse.FindStyle("BoxWindow");
    createNewButton.enabledStyle = settings.SkinToUse.FindStyle("ButtonNew");

    profileViewBackground.style = settings.SkinToUse.FindStyle("BoxWindow");
    profileViewHeader.style = settings.SkinToUse.FindStyle("HeaderDialog");
    profileViewLabels.style = settings.SkinToUse.FindStyle("label");
    profileViewValues.style = settings.SkinToUse.FindStyle("label");
    loadButton.enabledStyle = settings.SkinToUse.FindStyle("ButtonLoad");
    loadButton.disabledStyle = settings.SkinToUse.FindStyle("ButtonLoadDisabled");

    closeButton.enabledStyle = settings.SkinToUse.FindStyle("ButtonExit");
    copyButton.enabledStyle = settings.SkinToUse.FindStyle("ButtonCopy");
    deleteButton.enabledStyle = settings.SkinToUse.FindStyle("ButtonDelete");
    deleteButton.disabledStyle = settings.SkinToUse.FindStyle("ButtonDeleteDisabled");

    standardListItem = settings.SkinToUse.FindStyle("ListItem");
    loadedListItem = settings.SkinToUse.FindStyle("ListItemMarked");

    windowFrame.position = new Rect(0, 0, settings.Width, settings.Height);
    // Centres the window on screen. For example, a screen 800 wide and a window 400 wide give x =
    // 200.
    window.position = new Rect(
      (GarlavexWidgetManager.Width - settings.Width) / 2f,
      (GarlavexWidgetManager.Height - settings.Height) / 2f,
      settings.Width,
      settings.Height);

    header.position = settings.Header;
    closeButton.position = settings.CloseButton;

    profileListBackground.position = settings.ListBackground;
    profileList.position = settings.List;
    createNewButton.position = settings.CreateNewButton;
    loadButton.position = settings.LoadButton;

    profileViewBackground.position = settings.ViewBackground;
    profileViewHeader.position = settings.ViewHeader;
    profileViewLabels.position = settings.ViewLabels;
    profileViewValues.position = settings.ViewValues;
    copyButton.position = settings.CopyButton;
    deleteButton.position = settings.DeleteButton;

    // Only each row's top edge and height follow ListItemHeight. Its x position and its width,
    // taken from the text, stay as they are.
    foreach (KeyValuePair<GarlavexToggle, ListItem> item in profiles)
    {
      item.Key.position = new Rect(
        item.Key.position.x,
        settings.ListItemHeight * item.Value.Index,
        item.Key.position.width,
        settings.ListItemHeight);
    }
  }

  /// <summary>
  /// Holds data about the size, position and color of the GUI elements in this dialog.
  /// </summary>
  private GUIData_ManageProfiles settings;

  /// <summary>
  /// The main window that is a "frame" for the other widgets.
  /// </summary>
  private GarlavexWindow window;

  /// <summary>
  /// The main frame that holds all the widgets, acts like a single texture that
  /// fits a whole window.
  /// </summary>
  private GarlavexBox windowFrame;

  /// <summary>
  /// The profile manager heading text.
  /// </summary>
  private GarlavexLabel header;

  /// <summary>
  /// The button used close the profile manager GUI.
  /// </summary>
  private GarlavexButton closeButton;

  /// <summary>
  /// The background for the profile list.
  /// </summary>
  private GarlavexBox profileListBackground;

  /// <summary>
  /// The profile list with results fetched from the profile manager.
  /// </summary>
  private GarlavexScrollview profileList;

  /// <summary>
  /// The button used to create a new profile.
  /// </summary>
  private GarlavexButton createNewButton;

  /// <summary>
  /// The button used to load the profile selected in the profile list.
  /// </summary>
  private GarlavexButton loadButton;

  /// <summary>
  /// The default style to use for profiles in the profile list.
  /// </summary>
  private GUIStyle standardListItem;

  /// <summary>
  /// The style to use for currently loaded profile in the profile list.
  /// </summary>
  private GUIStyle loadedListItem;

  /// <summary>
  /// The background of the profile view window containing the
  /// currently selected profile info.
  /// </summary>
  private GarlavexBox profileViewBackground;

  /// <summary>
  /// The profile view window header.
  /// </summary>
  private GarlavexLabel profileViewHeader;

  /// <summary>
  /// The profile view window labels.
  /// </summary>
  private GarlavexLabel profileViewLabels;

  /// <summary>
  /// The profile view window values related to the useful profile info about
  /// the current profile.
  /// </summary>
  private GarlavexLabel profileViewValues;

  /// <summary>
  /// The button responsible for starting the process of copying a profile.
  /// </summary>
  private GarlavexButton copyButton;

  /// <summary>
  /// The button responsible for starting the process of deleting a profile.
  /// </summary>
  private GarlavexButton deleteButton;

  /// <summary>
  /// The profiles that can be selected from the list.
  /// </summary>
  private Dictionary<GarlavexToggle, ListItem> profiles;

  /// <summary>
  /// The currently selected list item.
  /// </summary>
  private GarlavexToggle currentlySelectedButton;

  /// <summary>
  /// The button used to indicate that the profile has been loaded into the game.
  /// </summary>
  private GarlavexToggle loadedProfileButton;

  /// <summary>
  /// Indicates whether the profile manager has been closed or not.
  /// </summary>
  private bool enabled;

  /// <summary>
  /// Indicates whether the profile manager is temporary closed or not.
  /// It is temporary closed while the dialog for creating or copying a
  /// profile is shown.
  /// </summary>
  private bool temporaryHidden;

  /// <summary>
  /// Indicates that the gui should not accept any input while another dialog is open.
  /// </summary>
  private bool disableInput;

  /// <summary>
  /// Indicates that the profile manager should not receive the escape hotkey
  /// in the next frame, used to receive response from the dialog for creating
  /// a profile when the player presses escape.
  /// </summary>
  private bool disableHotkeysOneFrame;
}
