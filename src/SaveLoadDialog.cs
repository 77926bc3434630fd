using System;
using System.Collections.Generic;
using UnityEngine;

// The ship dialog: saves the builder's ship under a name, loads a stored ship, or browses the stored
// ships to pick one for the next level or edit it. Ships are listed, read, written and deleted through
// ShipBlueprint's storage; the default ship is listed but read-only.
public class SaveLoadDialog
{
  private enum Mode
  {
    Save,
    Load,
    Browse
  }

  private class ListItem
  {
    public GarlavexToggle Button;
    public ShipBlueprint Ship;
    // False for a ship that was handed in but is not in storage (it can't be deleted).
    public bool Stored;
  }

  // Preview ships are built far from every scene, like the parked modules of the module tracker.
  private static readonly Vector3 PreviewPosition = new Vector3(0f, 0f, -44000f);

  public SaveLoadDialog()
  {
    settings = Resources.Load("Data/SaveLoadDialogData", typeof(GUIData_SaveLoadDialog)) as GUIData_SaveLoadDialog;
    items = new List<ListItem>();
    CreateGUIObjects();
  }

  public event Action OnCanceled;

  public event ShipLoaded OnShipLoaded;

  public event Action<string> OnShipSaved;

  public bool InUse
  {
    get { return inUse; }
  }

  public void ShowSaveDialog(ShipBuilder shipBuilder, ShipBlueprint blueprint)
  {
    this.shipBuilder = shipBuilder;
    shipToSave = blueprint;
    returnShip = null;
    mode = Mode.Save;
    header.content.text = "Save Ship As";
    cancelButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CancelSaveTooltip);
    InternalShow();

    // The read-only default ship can't be saved under its own name, so its name is not offered.
    shipName.text = blueprint.Name == null || ShipBlueprint.IsReadOnly(blueprint.Name) ? string.Empty : blueprint.Name;
    SelectItem(FindItem(shipName.text));
    RenderPreview(blueprint);
  }

  public void ShowLoadDialog(ShipBuilder shipBuilder)
  {
    this.shipBuilder = shipBuilder;
    shipToSave = null;
    returnShip = null;
    mode = Mode.Load;
    header.content.text = "Load Ship";
    cancelButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CancelLoadTooltip);
    InternalShow();
    ShowItem(null);
  }

  // showWithSelectShip offers the OK button that picks the selected ship. returnShip is the ship in use,
  // selected in the list (and listed on its own when it is not stored). When returning is set, editing a
  // ship comes back to this dialog with the edited ship instead of reporting it straight away.
  public void ShowBrowseDialog(ShipBuilder shipBuilder, bool showWithSelectShip, bool returning, ShipBlueprint returnShip)
  {
    this.shipBuilder = shipBuilder;
    this.showWithSelectShip = showWithSelectShip;
    this.returning = returning;
    this.returnShip = returnShip;
    shipToSave = null;
    mode = Mode.Browse;
    header.content.text = showWithSelectShip ? "Select Ship" : "Browse Ships";
    cancelButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.CancelEditTooltip);
    InternalShow();
    ShowItem(ListReturnShip());
  }

  public void Hide()
  {
    inUse = false;
    GarlavexWidgetManager.RemoveWidget(window);
  }

  public void Update()
  {
    if (!inUse)
    {
      return;
    }

    UpdateGUISettings();

    // The key that opened the dialog, or closed the confirm dialog on top of it, is not used here.
    if (skipKeysOneFrame || disableInput)
    {
      skipKeysOneFrame = false;
      return;
    }

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Cancel();
    }
    else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
    {
      Accept();
    }
  }

  private void InternalShow()
  {
    GarlavexWidgetManager.AddWidget(window);
    window.SetFocus();

    bool browse = mode == Mode.Browse;
    saveLoadButton.enabled = !browse;
    okButton.enabled = browse && showWithSelectShip;
    editButton.enabled = browse;

    LoadShips();
    UpdateGUISettings();

    disableInput = false;
    skipKeysOneFrame = true;
    inUse = true;
  }

  private void LoadShips()
  {
    foreach (ListItem item in items)
    {
      shipList.RemoveWidget(item.Button);
    }
    items.Clear();
    selectedItem = null;

    foreach (ShipBlueprint ship in ShipBlueprint.LoadShips())
    {
      // On Steam a fresh ships file keeps an empty slot where the default ship goes.
      if (ship != null)
      {
        AddItem(ship, true);
      }
    }
  }

  private ListItem ListReturnShip()
  {
    if (returnShip == null)
    {
      return null;
    }

    foreach (ListItem item in items)
    {
      if (item.Ship.Name == returnShip.Name && ShipBlueprint.IsSameShip(item.Ship, returnShip))
      {
        return item;
      }
    }
    return AddItem(returnShip, false);
  }

  private ListItem AddItem(ShipBlueprint ship, bool stored)
  {
    ListItem item = new ListItem();
    item.Ship = ship;
    item.Stored = stored;
    item.Button = new GarlavexToggle();

    // A ship that is not stored is marked like an unsaved ship in the builder.
    string name = string.IsNullOrEmpty(ship.Name) ? "Untitled" : ship.Name;
    item.Button.content = new GUIContent(stored ? name : name + "*");
    item.Button.style = listItemStyle;
    Vector2 size = listItemStyle.CalcSize(item.Button.content);
    item.Button.position = new Rect(0, items.Count * (settings.ListButtonHeight + settings.ListButtonOffset), size.x, settings.ListButtonHeight);
    item.Button.ValueChanged += ListItemClicked;
    item.Button.DoubleClick += ListItemDoubleClicked;

    shipList.AddWidget(item.Button);
    items.Add(item);
    return item;
  }

  private ListItem FindItem(string name)
  {
    foreach (ListItem item in items)
    {
      if (item.Stored && string.Equals(item.Ship.Name, name, StringComparison.OrdinalIgnoreCase))
      {
        return item;
      }
    }
    return null;
  }

  private ListItem FindItem(GarlavexToggle button)
  {
    foreach (ListItem item in items)
    {
      if (item.Button == button)
      {
        return item;
      }
    }
    return null;
  }

  private void SelectItem(ListItem item)
  {
    if (selectedItem != null)
    {
      selectedItem.Button.toggleValue = false;
    }

    selectedItem = item;
    if (item != null)
    {
      item.Button.toggleValue = true;
    }

    // When saving, the preview stays with the ship being saved.
    if (mode != Mode.Save)
    {
      RenderPreview(item == null ? null : item.Ship);
    }
    UpdateButtons();
  }

  // Selects the row and puts its name in the name field; when saving, that name overwrites the ship.
  private void ShowItem(ListItem item)
  {
    shipName.text = item == null ? string.Empty : item.Ship.Name;
    SelectItem(item);
  }

  private void ListItemClicked(IGarlavexWidget sender, bool value)
  {
    GarlavexToggle button = sender as GarlavexToggle;
    if (disableInput)
    {
      button.toggleValue = !button.toggleValue;
      return;
    }

    shipBuilder.SelectSound.Play();
    ShowItem(FindItem(button));
  }

  private void ListItemDoubleClicked(IGarlavexWidget sender)
  {
    if (!disableInput)
    {
      Accept();
    }
  }

  // The stored ship with the typed name is selected; when saving, it is the one overwritten.
  private void ShipNameChanged(IGarlavexWidget sender, string name)
  {
    SelectItem(FindItem(name));
  }

  // A name is saved when it is given, not the read-only default ship, and either names a stored ship
  // (which is overwritten) or a ship slot is left.
  private bool CanSave()
  {
    string name = shipName.text;
    if (name == string.Empty || name.Length > ShipBlueprint.MaxShipNameLength || ShipBlueprint.IsReadOnly(name))
    {
      return false;
    }
    return FindItem(name) != null || ShipBlueprint.ShipSlotsLeft > 0;
  }

  private void UpdateButtons()
  {
    if (mode == Mode.Save)
    {
      saveLoadButton.enabledStyle = settings.CurrentSkin.FindStyle("ButtonSave");
      saveLoadButton.disabledStyle = settings.CurrentSkin.FindStyle("ButtonSaveDisabled");
      SetButton(saveLoadButton, CanSave(), settings.SaveTooltip, settings.SaveDisabledTooltip);
    }
    else
    {
      saveLoadButton.enabledStyle = settings.CurrentSkin.FindStyle("ButtonLoad");
      saveLoadButton.disabledStyle = settings.CurrentSkin.FindStyle("ButtonLoadDisabled");
      SetButton(saveLoadButton, CanLoad(), settings.LoadTooltip, settings.LoadDisabledTooltip);
    }

    SetButton(okButton, selectedItem != null, settings.BrowseOKTooltip, settings.BrowseOKDisabledTooltip);
    SetButton(editButton, CanLoad(), settings.EditTooltip, settings.EditDisabledTooltip);
    SetButton(deleteButton, selectedItem != null && selectedItem.Stored && !ShipBlueprint.IsReadOnly(selectedItem.Ship.Name),
      settings.DeleteTooltip, settings.DeleteDisabledTooltip);
  }

  // The builder takes only a ship that the profile's modules can build (any ship while they are unlimited).
  private bool CanLoad()
  {
    return selectedItem != null && Profiles.ModuleTracker.CanAfford(selectedItem.Ship);
  }

  private void SetButton(GarlavexButton button, bool enabled, string tooltip, string disabledTooltip)
  {
    button.buttonEnabled = enabled;
    button.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + (enabled ? tooltip : disabledTooltip));
  }

  // Return and a double click do what the dialog's main button does.
  private void Accept()
  {
    if (mode == Mode.Save)
    {
      Save();
    }
    else if (mode == Mode.Load ? CanLoad() : showWithSelectShip)
    {
      Load();
    }
  }

  private void Save()
  {
    if (!CanSave())
    {
      return;
    }

    string name = shipName.text;
    shipBuilder.ConfirmSound.Play();
    shipToSave.Name = name;
    shipToSave.Saved = true;
    ShipBlueprint.SaveShip(shipToSave);
    Hide();
    if (OnShipSaved != null)
    {
      OnShipSaved(name);
    }
  }

  private void Load()
  {
    if (selectedItem == null)
    {
      return;
    }

    // A copy is handed out, so changes to it never reach the listed ship.
    ShipBlueprint ship = selectedItem.Ship.Clone();
    shipBuilder.ConfirmSound.Play();
    Hide();
    ReportLoaded(ship);
  }

  private void ReportLoaded(ShipBlueprint ship)
  {
    if (OnShipLoaded != null)
    {
      OnShipLoaded(ship);
    }
  }

  private void Cancel()
  {
    shipBuilder.CancelSound.Play();
    Hide();
    if (OnCanceled != null)
    {
      OnCanceled();
    }
  }

  private void SaveLoadButtonPressed(IGarlavexWidget sender)
  {
    if (!disableInput)
    {
      Accept();
    }
  }

  private void OKButtonPressed(IGarlavexWidget sender)
  {
    if (!disableInput)
    {
      Load();
    }
  }

  private void CancelButtonPressed(IGarlavexWidget sender)
  {
    if (!disableInput)
    {
      Cancel();
    }
  }

  private void EditButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput || !CanLoad())
    {
      return;
    }

    ShipBlueprint ship = selectedItem.Ship.Clone();
    shipBuilder.ConfirmSound.Play();
    Hide();
    Texture2D background = shipBuilder.RenderBackgroundImage(Camera.main);
    shipBuilder.EnterBuilderMode(EditDone, ship, null, false, background);
  }

  private void EditDone(ShipBlueprint ship)
  {
    if (returning)
    {
      ShowBrowseDialog(shipBuilder, showWithSelectShip, true, ship);
    }
    else
    {
      ReportLoaded(ship);
    }
  }

  private void DeleteButtonPressed(IGarlavexWidget sender)
  {
    if (disableInput || selectedItem == null)
    {
      return;
    }

    // Input waits for the answer, so the selection can't change meanwhile.
    disableInput = true;
    GUIDialogs.ConfirmDialog.Show(DeleteDialogResult,
      "Are you sure you want to delete the ship named '" + selectedItem.Ship.Name + "'?",
      "Yes", "No");
  }

  private void DeleteDialogResult(ConfirmDialog.Result result)
  {
    if (result == ConfirmDialog.Result.OK)
    {
      shipBuilder.CancelSound.Play();
      ShipBlueprint.DeleteShip(selectedItem.Ship.Name);
      LoadShips();
      ListReturnShip();
      ShowItem(null);
    }

    disableInput = false;
    // The key that answered the confirm dialog is not used by this dialog too.
    skipKeysOneFrame = true;
  }

  private void RenderPreview(ShipBlueprint ship)
  {
    if (previewTexture != null)
    {
      previewTexture.Release();
      previewTexture = null;
    }

    if (ship == null)
    {
      previewArea.content = GUIContent.none;
      return;
    }

    if (previewCamera == null)
    {
      previewCamera = Utility.CreateComponent<Camera>("SaveLoadDialogPreviewCamera");
      previewCamera.enabled = false;
      previewCamera.orthographic = true;
      previewCamera.clearFlags = CameraClearFlags.SolidColor;
      previewCamera.backgroundColor = Color.clear;
    }

    RectOffset padding = previewArea.style.padding;
    previewTexture = new RenderTexture((int)(settings.PreviewArea.width - padding.horizontal), (int)(settings.PreviewArea.height - padding.vertical), 24);
    ShipPreview.RenderShipPreview(previewTexture, previewCamera, ship, PreviewPosition);
    previewArea.content = new GUIContent(previewTexture);
  }

  private void CreateGUIObjects()
  {
    window = new GarlavexWindow();
    windowFrame = new GarlavexBox();
    header = new GarlavexLabel();
    shipListBackground = new GarlavexBox();
    shipList = new GarlavexScrollview();
    previewArea = new GarlavexBox();
    shipNameLabel = new GarlavexLabel();
    shipName = new GarlavexTextField();
    saveLoadButton = new GarlavexButton();
    okButton = new GarlavexButton();
    editButton = new GarlavexButton();
    deleteButton = new GarlavexButton();
    cancelButton = new GarlavexButton();

    windowFrame.content = GUIContent.none;
    header.content = new GUIContent();
    shipListBackground.content = GUIContent.none;
    previewArea.content = GUIContent.none;
    shipNameLabel.content = new GUIContent("Ship name:");

    shipList.autoResize = true;
    // Ship names become file names.
    shipName.basicAlphaNumeric = true;
    shipName.maxLength = ShipBlueprint.MaxShipNameLength;
    shipName.controlName = "SaveLoadDialogShipName";

    shipName.TextChanged += ShipNameChanged;
    saveLoadButton.Pressed += SaveLoadButtonPressed;
    okButton.Pressed += OKButtonPressed;
    editButton.Pressed += EditButtonPressed;
    deleteButton.Pressed += DeleteButtonPressed;
    cancelButton.Pressed += CancelButtonPressed;

    window.AddWidget(windowFrame);
    window.AddWidget(header);
    window.AddWidget(shipListBackground);
    window.AddWidget(previewArea);
    window.AddWidget(shipList);
    window.AddWidget(shipNameLabel);
    window.AddWidget(shipName);
    window.AddWidget(saveLoadButton);
    window.AddWidget(okButton);
    window.AddWidget(editButton);
    window.AddWidget(deleteButton);
    window.AddWidget(cancelButton);

    UpdateGUISettings();
  }

  // Styles and positions are read every frame, like the other dialogs do.
  private void UpdateGUISettings()
  {
    windowFrame.style = settings.CurrentSkin.FindStyle("WindowBG");
    header.style = settings.CurrentSkin.FindStyle("HeaderDialog");
    shipListBackground.style = settings.CurrentSkin.FindStyle("BoxWindow");
    previewArea.style = settings.CurrentSkin.FindStyle("BoxWindow");
    shipNameLabel.style = settings.CurrentSkin.FindStyle("label");
    shipName.style = settings.CurrentSkin.FindStyle("textfield");
    okButton.enabledStyle = settings.CurrentSkin.FindStyle("ButtonOK");
    okButton.disabledStyle = settings.CurrentSkin.FindStyle("ButtonOKDisabled");
    editButton.enabledStyle = settings.CurrentSkin.FindStyle("ButtonEdit");
    editButton.disabledStyle = settings.CurrentSkin.FindStyle("ButtonEditDisabled");
    deleteButton.enabledStyle = settings.CurrentSkin.FindStyle("ButtonDelete");
    deleteButton.disabledStyle = settings.CurrentSkin.FindStyle("ButtonDeleteDisabled");
    cancelButton.enabledStyle = settings.CurrentSkin.FindStyle("ButtonExit");
    listItemStyle = settings.CurrentSkin.FindStyle("ListItem");

    RectOffset padding = windowFrame.style.padding;
    float areaWidth = settings.WindowWidth - padding.horizontal;

    windowFrame.position = new Rect(0, 0, settings.WindowWidth, settings.WindowHeight);
    window.position = new Rect((GarlavexWidgetManager.Width - settings.WindowWidth) / 2f, (GarlavexWidgetManager.Height - settings.WindowHeight) / 2f, settings.WindowWidth, settings.WindowHeight);
    header.position = new Rect(0, 0, areaWidth, header.style.CalcHeight(header.content, areaWidth));
    shipListBackground.position = settings.ShipListBackground;
    shipList.position = settings.ShipList;
    previewArea.position = settings.PreviewArea;
    shipNameLabel.position = settings.ShipNameLabel;

    if (mode == Mode.Browse)
    {
      shipName.position = settings.BrowseLayout.ShipNameField;
      okButton.position = settings.BrowseLayout.OKButton;
      editButton.position = settings.BrowseLayout.EditButton;
      deleteButton.position = settings.BrowseLayout.DeleteButton;
      cancelButton.position = settings.BrowseLayout.CancelButton;
    }
    else
    {
      shipName.position = settings.SaveLoadLayout.ShipNameField;
      saveLoadButton.position = settings.SaveLoadLayout.SaveLoadButton;
      deleteButton.position = settings.SaveLoadLayout.DeleteButton;
      cancelButton.position = settings.SaveLoadLayout.CancelButton;
    }
  }

  private GUIData_SaveLoadDialog settings;

  private GarlavexWindow window;
  private GarlavexBox windowFrame;
  private GarlavexLabel header;
  private GarlavexBox shipListBackground;
  private GarlavexScrollview shipList;
  private GarlavexBox previewArea;
  private GarlavexLabel shipNameLabel;
  private GarlavexTextField shipName;
  private GarlavexButton saveLoadButton;
  private GarlavexButton okButton;
  private GarlavexButton editButton;
  private GarlavexButton deleteButton;
  private GarlavexButton cancelButton;
  private GUIStyle listItemStyle;

  private List<ListItem> items;
  private ListItem selectedItem;

  private Camera previewCamera;
  private RenderTexture previewTexture;

  private Mode mode;
  private ShipBuilder shipBuilder;
  private ShipBlueprint shipToSave;
  private ShipBlueprint returnShip;
  private bool showWithSelectShip;
  private bool returning;

  private bool inUse;
  private bool disableInput;
  private bool skipKeysOneFrame;
}
