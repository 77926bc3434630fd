using System;
using UnityEngine;

/// <summary>
/// A dialog for creating a profile (or copy a profile).
/// A dialog must be shown before it can be used. The dialog is only usable when InUse is true.
/// </summary>
public class CreateProfileDialog
{
  /// <summary>
  /// Construct the create profile dialog.
  /// </summary>
  /// <param name="guiSettings">Where configuration data can be found.</param>
  public CreateProfileDialog(GUIData_CreateProfile guiSettings)
  {
    // The Create/Copy button starts out invalid until the player types a name that passes
    // ProfileNameChanged.
    settings = guiSettings;
    validProfileName = false;

    // The widgets are built once here and reused by every Show call. Later shows only change their
    // text, tooltips and styles.
    CreateGUIObjects();
  }

  /// <summary>
  /// Returns whether the dialog is InUse or not.
  /// </summary>
  public bool InUse
  {
    get { return inUse; }
  }

  /// <summary>
  /// Returns whether we are in Copy mode or in Create mode.
  /// </summary>
  private bool isCopyMode
  {
    // Copy mode depends only on profileToCopy. ShowCreate must clear it, or the dialog stays in
    // copy mode from an earlier copy.
    get { return profileToCopy != null; }
  }

  /// <summary>
  /// Show the dialog in Copy mode.
  /// </summary>
  /// <param name="copyCallback">The method to call when the dialog completes.</param>
  /// <param name="profileToCopy">The profile to copy.</param>
  public void ShowCopy(System.Action<bool> copyCallback, PlayerProfile profileToCopy)
  {
    resultCallback = copyCallback;
    // Set profileToCopy before InternalShow, because the header, tooltips and button style all
    // read isCopyMode.
    this.profileToCopy = profileToCopy;
    cancelButton.enabled = true;
    InternalShow();
  }

  /// <summary>
  /// Shows the dialog in create mode.
  /// </summary>
  /// <param name="createCallback">The method to call when the dialog completes.</param>
  /// <param name="enableCancelButton">Whether the cancel button should be enabled or not.</param>
  public void ShowCreate(System.Action<bool> createCallback, bool enableCancelButton)
  {
    resultCallback = createCallback;
    cancelButton.enabled = enableCancelButton;
    // Cleared so a dialog last used for copying switches back to create mode.
    profileToCopy = null;
    InternalShow();
  }

  /// <summary>
  /// Updates the GUI settings and handles the enter and escape hotkeys.
  /// </summary>
  public void Update()
  {
    // Nothing happens, not even Escape or Enter, until one of the Show methods has set inUse.
    if (!inUse)
    {
      return;
    }

    // Styles and positions are read from the skin every frame, so changes to settings show while
    // the dialog is open.
    UpdateGUISettings();

    // Enter has the same guard as the Create button, so an empty or existing name never reaches
    // CreateProfile.
    if (validProfileName)
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
      {
        CreateProfile();
      }
    }

    // When ShowCreate is called with the cancel button disabled, Escape cannot close the dialog
    // either. The player must then create a profile.
    if (cancelButton.enabled)
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        CloseDialog();
      }
    }
  }

  /// <summary>
  /// Removes the widget.
  /// </summary>
  public void Hide()
  {
    inUse = false;
    GarlavexWidgetManager.RemoveWidget(windowAligner);
  }

  /// <summary>
  /// Internal method for showing the widget.
  /// </summary>
  private void InternalShow()
  {
    // The widget must be registered before it can be drawn. The rest of this method only updates
    // the reused widgets.
    GarlavexWidgetManager.AddWidget(windowAligner);

    // The name is cleared so no text from an earlier use carries over into this session.
    profileName.text = string.Empty;
    validProfileName = false;
    if (isCopyMode)
    {
      header.content.text = "Copy profile";
      cancelButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.CancelCopyTooltip;
    }
    else
    {
      header.content.text = "Create profile";
      cancelButton.content.tooltip = TimedTooltip.TooltipPrefix + settings.CancelCreateTooltip;
    }

    // This runs after isCopyMode is set, so the disabled style and tooltip match the current mode.
    DisableCreateCopyButton();
    // Set last, so Update only starts handling keys once the dialog is fully set up.
    inUse = true;
  }

  /// <summary>
  /// Creates the profile either by creating a new one or by copying one depending on mode.
  /// </summary>
  private void CreateProfile()
  {
    if (isCopyMode)
    {
      // The name passed here has already been checked in ProfileNameChanged as non-empty and not
      // in use.
      Profiles.CopyProfile(profileToCopy, profileName.text, true);
    }
    else
    {
      Profiles.CreateProfile(profileName.text, true);
    }

    // The callback runs before Hide, so inUse is still true while the caller reacts to the result.
    resultCallback(true);
    Hide();
  }

  /// <summary>
  /// Called when the text in the text field is changed.
  /// </summary>
  /// <param name="sender">The widget that has sent this message.</param>
  /// <param name="newName">The new text in the widget.</param>
  private void ProfileNameChanged(IGarlavexWidget sender, string newName)
  {
    // A name is rejected when it is empty or matches an existing profile. Any other text, within
    // the field's limits, enables the button.
    if (Profiles.ProfileExists(newName) || newName == string.Empty)
    {
      validProfileName = false;
      DisableCreateCopyButton();
    }
    else
    {
      validProfileName = true;
      EnableCreateCopyButton();
    }
  }

  /// <summary>
  /// Called when the create button is pressed.
  /// </summary>
  /// <param name="sender">The widget that has sent this message.</param>
  private void CreateButtonPressed(IGarlavexWidget sender)
  {
    if (validProfileName)
    {
      CreateProfile();
    }
  }

  /// <summary>
  /// Called when the cancel button is pressed.
  /// </summary>
  /// <param name="sender">The widget that has sent this message.</param>
  private void CancelButtonPressed(IGarlavexWidget sender)
  {
    // Cancel and Escape share CloseDialog, so both report false to the caller.
    CloseDialog();
  }

  /// <summary>
  /// Shared implementation for closing the dialog without creating a profile.
  /// </summary>
  private void CloseDialog()
  {
    // Reports false so the caller knows no profile was created or copied.
    resultCallback(false);
    Hide();
  }

  /// <summary>
  /// Disables the create/copy button and sets an appropriate tooltip.
  /// </summary>
  private void DisableCreateCopyButton()
  {
    if (isCopyMode)
    {
      // The button text is empty. Its look comes from the style, and its text only from the
      // tooltip.
      createButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CopyDisabledTooltip);
      createButton.enabledStyle = copyButtonDisabled;
    }
    else
    {
      createButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CreateDisabledTooltip);
      createButton.enabledStyle = createButtonDisabled;
    }
  }

  /// <summary>
  /// Enables the create/copy button and sets an appropriate tooltip.
  /// </summary>
  private void EnableCreateCopyButton()
  {
    if (isCopyMode)
    {
      createButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CopyEnabledTooltip);
      createButton.enabledStyle = copyButtonEnabled;
    }
    else
    {
      createButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CreateEnabledTooltip);
      createButton.enabledStyle = createButtonEnabled;
    }
  }

  /// <summary>
  /// Create the GUI objects that GUIManager will use.
  /// </summary>
  private void CreateGUIObjects()
  {
    windowAligner = new GarlavexCenterWidgets();
    window = new GarlavexBox();
    header = new GarlavexLabel();
    profileName = new GarlavexTextField();
    createButton = new GarlavexButton();
    cancelButton = new GarlavexButton();

    window.content = GUIContent.none;
    header.content = new GUIContent();
    createButton.content = new GUIContent();
    cancelButton.content = new GUIContent();

    // Together with maxLength, this limits what ProfileNameChanged ever has to check.
    profileName.basicAlphaNumeric = true;
    // This control name is what SetFocusHelper targets to give keyboard focus to the text field.
    profileName.controlName = "CreateProfileTextField";

    createButton.Pressed += CreateButtonPressed;
    cancelButton.Pressed += CancelButtonPressed;
    profileName.TextChanged += ProfileNameChanged;

    // A name is at most 25 characters.
    profileName.maxLength = 25;

    setFocusHelper = new SetFocusHelper();
    setFocusHelper.TargetControl = profileName.controlName;

    // The aligner covers the whole screen so it can centre the window and its child widgets.
    windowAligner.position = new Rect(0, 0, GarlavexWidgetManager.Width, GarlavexWidgetManager.Height);

    windowAligner.AddWidget(window);
    windowAligner.AddWidget(header);
    windowAligner.AddWidget(profileName);
    windowAligner.AddWidget(createButton);
    windowAligner.AddWidget(cancelButton);
    windowAligner.AddWidget(setFocusHelper);

    // Styles and positions are set once here so the widgets are valid before the first Show.
    UpdateGUISettings();
    // Also puts the button in its disabled look before the first Show.
    DisableCreateCopyButton();
  }

  /// <summary>
  /// Updates the settings the GUIManager will use.
  /// </summary>
  private void UpdateGUISettings()
  {
    window.style = settings.SkinToUse.FindStyle("WindowBG");
    header.style = settings.SkinToUse.FindStyle("HeaderDialog");
    profileName.style = settings.SkinToUse.FindStyle("textfield");
    createButtonEnabled = settings.SkinToUse.FindStyle("ButtonOK");
    createButtonDisabled = settings.SkinToUse.FindStyle("ButtonOKDisabled");
    copyButtonEnabled = settings.SkinToUse.FindStyle("ButtonCopy");
    copyButtonDisabled = settings.SkinToUse.FindStyle("ButtonCopyDisabled");
    cancelButton.enabledStyle = settings.SkinToUse.FindStyle("ButtonExit");

    // The window sits at 0,0 with the size from settings. Centring is left to windowAligner.
    window.position = new Rect(0, 0, settings.Width, settings.Height);

    header.position = settings.Header;
    profileName.position = settings.TextField;
    createButton.position = settings.CreateButton;
    cancelButton.position = settings.CancelButton;
  }

  #region variables

  /// <summary>
  /// Holds data about the size, position and color of the GUI elements in this dialog.
  /// </summary>
  private GUIData_CreateProfile settings;

  /// <summary>
  /// Used for centering all the GUI elements in this dialog.
  /// </summary>
  private GarlavexCenterWidgets windowAligner;

  /// <summary>
  /// The main background.
  /// </summary>
  private GarlavexBox window;

  /// <summary>
  /// Header text describing the current action.
  /// </summary>
  private GarlavexLabel header;

  /// <summary>
  /// The text field for the profile name.
  /// </summary>
  private GarlavexTextField profileName;

  /// <summary>
  /// The confirm button that creates or copies the profile.
  /// </summary>
  private GarlavexButton createButton;

  /// <summary>
  /// The cancel button to close the dialog.
  /// </summary>
  private GarlavexButton cancelButton;

  /// <summary>
  /// Automatically sets keyboard focus to the profileName text field.
  /// </summary>
  private SetFocusHelper setFocusHelper;

  /// <summary>
  /// The style for the create button in an enabled state.
  /// </summary>
  private GUIStyle createButtonEnabled;

  /// <summary>
  /// The style for the create button in an disabled state.
  /// </summary>
  private GUIStyle createButtonDisabled;

  /// <summary>
  /// The style for the copy button in an enabled state.
  /// </summary>
  private GUIStyle copyButtonEnabled;

  /// <summary>
  /// The style for the copy button in an disabled state.
  /// </summary>
  private GUIStyle copyButtonDisabled;

  /// <summary>
  /// Indicates whether the current profile name is valid or not.
  /// </summary>
  private bool validProfileName;

  /// <summary>
  /// Indicates the profile to copy, or if the dialog is in create mode.
  /// </summary>
  private PlayerProfile profileToCopy;

  /// <summary>
  /// The method to call when the dialog is done.
  /// </summary>
  private System.Action<bool> resultCallback;

  /// <summary>
  /// Indicates whether the dialog is open or closed.
  /// </summary>
  private bool inUse;

  #endregion variables
}
