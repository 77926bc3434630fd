/*
 * Drives the ship builder's screen. It builds a widget tree of toolbar buttons, module tool items,
 * tooltips and a key-binding box around the controller and grid. Each frame it turns mouse and
 * keyboard input into grab, clone, place, rotate, undo and redo calls on the controller. The
 * public Controller and Grid fields must be set before CreateGui, which wires controller events,
 * places the camera and snapshots the current blueprint into safeCopy; DestroyGui reverses this.
 * New, Load and Save share a set of flags, so an unsaved ship can be saved first and the pending
 * load or new action resumed once saving finishes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UnityEngine;

public class ShipBuilderGui
{
    /// <summary>
    /// Sticky clone mode, flipped by the clone toolbar toggle and held inverted while Ctrl is down.
    /// When true, clicks clone modules instead of grabbing them.
    /// </summary>
    private bool cloneToggle = false;

    public ShipBuilderController Controller;
    public ShipBuilderGrid Grid;

    internal ShipBuilder shipBuilder;
    
    /// <summary>
    /// Assigned only inside InstansiateGrid; nothing else in this class reads it.
    /// </summary>
    private LineDrawer lineDrawer;
    
    private GUISkin guiSkin;
    private GarlavexBox guiKeyBind;
    private GarlavexGroup guiRoot;
    private GarlavexLabel guiTopBackground;
    private GarlavexLabel guiLeftBackground;
    private GarlavexButton guiNewButton;
    private GarlavexButton guiSaveButton;
    private GarlavexButton guiSaveAsButton;
    private GarlavexLabel guiShipLabel;
    private GarlavexButton guiLoadButton;
    private GarlavexToggle guiCloneButton;
    private GarlavexButton guiRedoButton;
    private GarlavexButton guiUndoButton;
    private GarlavexSelectableButton guiHelpButton;
    private GarlavexSelectableButton guiExitButton;
    private GarlavexToolBox guiToolBox;
    private GarlavexToolGroup guiTools;
    private GarlavexToolGroup guiModules;
    private GarlavexToolTip guiToolTip;
    private TooltipSettings ttsGridModule;
    private TooltipSettings ttsGuiModule;
    private TooltipSettings ttsToolBar;
    /// <summary>
    /// Maps each module blueprint name to its toolbar item. It is filled by InstansiateItems and
    /// cleared by DestroyGui, so a later CreateGui can add the same names again.
    /// </summary>
    private Dictionary<string, GarlavexSelectableToolItem> guiToolItems;
    private SaveLoadDialog guiSaveLoadDialog;
    /// <summary>
    /// Name used by Save to overwrite an existing file. A null value makes Save fall through to the
    /// Save As dialog.
    /// </summary>
    internal string lastFilename;
    /// <summary>
    /// True while either the save/load dialog or the "save your ship?" confirm dialog is open. It
    /// blocks grid input, key-mapping updates and toolbar handling.
    /// </summary>
    private bool isSaveLoadDialogOpen = false;
    /// <summary>
    /// Pending action recorded when the user chose to save before loading. It is consumed after a
    /// direct Save or in LoadSaveSaved, and dropped by LoadSaveCancel.
    /// </summary>
    private bool openLoadAfterSave = false;
    private bool createNewAfterSave = false;
    private bool isDefaultShip;
    /// <summary>
    /// Snapshot of the blueprint as last created, loaded or saved. New and Load compare it with the
    /// live blueprint to decide whether to ask about saving, and Update shows its name in the
    /// label.
    /// </summary>
    internal ShipBlueprint safeCopy;
    private HelpScreen helpScreen;
    private ModuleMapperWindow keyMappingWindow;
    private bool keyMappingActive = false;
    /// <summary>
    /// Static, so the three layout assets are loaded once and shared by every instance. The
    /// Settings property indexes them by aspect ratio.
    /// </summary>
    private static ShipBuilderGUISettings[] settings;
    /// <summary>
    /// Starts true, so the exit hotkey is ignored on the first unblocked frame after the builder
    /// opens.
    /// </summary>
    private bool skipOneFrameForInput = true;

    public ShipBuilderGui(ShipBuilder shipBuilder)
    {
        this.shipBuilder = shipBuilder;
        this.guiToolItems = new Dictionary<string, GarlavexSelectableToolItem>();
        this.helpScreen = new HelpScreen(this);
        // Slot order must match the integer values of GarlavexWidgetManager.AspectRatio, because
        // Settings casts that value straight to an index.
        if (settings == null)
        {
            settings = new ShipBuilderGUISettings[3];
            settings[0] = Resources.Load("Data/ShipBuilder/ShipBuilderGUI43", typeof(ShipBuilderGUISettings)) as ShipBuilderGUISettings;
            settings[1] = Resources.Load("Data/ShipBuilder/ShipBuilderGUI1610", typeof(ShipBuilderGUISettings)) as ShipBuilderGUISettings;
            settings[2] = Resources.Load("Data/ShipBuilder/ShipBuilderGUI169", typeof(ShipBuilderGUISettings)) as ShipBuilderGUISettings;
        }
    }

    public event ModuleSelected OnModuleSelected;

    public event ModulesRotated OnModulesRotated;

    public event Action OnModuleKeyBound;

    /// <summary>
    /// helpScreen and the save/load dialog are updated before any gating, so they keep running
    /// while they block input. The key-mapping window is paused while a save/load dialog is open.
    /// </summary>
    public void Update()
    {
        helpScreen.Update();
        guiSaveLoadDialog.Update();
        bool isSaved = this.Controller.GetCurrentBlueprint().Saved;
        if (safeCopy != null)
        {
            // The label is rebuilt from the snapshot name and then marked with a trailing star
            // when the live blueprint reports unsaved changes. For example, a snapshot named
            // "Scout" with unsaved edits shows "Scout*".
            guiShipLabel.content.text = string.IsNullOrEmpty(safeCopy.Name) ? "Untitled" : safeCopy.Name;
        }
        if (!isSaved)
        {
            guiShipLabel.content.text += "*";
        }
        if (!isSaveLoadDialogOpen)
        {
            keyMappingWindow.Update();
        }
        // QueryExit runs before the input gate, so it sees the blocked frames and can arm the
        // one-frame skip.
        QueryExit();
        bool dontProcessInput = keyMappingActive || isSaveLoadDialogOpen || BlockInput;
        if (dontProcessInput)
        {
            return;
        }
        UpdateCloneToggle();
        QueryController(Cursor.Position);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a name that InstansiateItems never
    /// added.
    /// </summary>
    public GarlavexSelectableToolItem GetModuleButton(string moduleName)
    {
        return guiToolItems[moduleName];
    }

    public GarlavexSelectableButton GetHelpButton()
    {
        return guiHelpButton;
    }

    public GarlavexSelectableButton GetExitButton()
    {
        return guiExitButton;
    }
    
    /// <summary>
    /// Callback handed to the key-mapping window. It undoes the blocking set up in
    /// ControllerModuleRequireKeyBinding and then raises OnModuleKeyBound.
    /// </summary>
    private void KeyBindingDone()
    {
        keyMappingActive = false;
        BlockInput = false;
        GarlavexToolTip.Disable = false;
        if (OnModuleKeyBound != null)
        {
            OnModuleKeyBound();
        }
    }

    private void ControllerConfirmPlace()
    {
        Controller.ApplyPlace();
    }

    private void ControllerConfirmReplace()
    {
        Controller.ApplyReplace();
    }

    /// <summary>
    /// Opens the mapping window for this module and blocks grid input and tooltips until
    /// KeyBindingDone runs.
    /// </summary>
    private void ControllerModuleRequireKeyBinding(ShipModuleSB module)
    {
        keyMappingWindow.ChangeModuleMapping(module, KeyBindingDone);
        keyMappingActive = true;
        BlockInput = true;
        GarlavexToolTip.Disable = true;
    }

    /// <summary>
    /// The selection is discarded before the checks, so even a rejected press drops whatever is
    /// held. On success the clicked module is cloned into the hand and OnModuleSelected is raised
    /// with its blueprint name.
    /// </summary>
    private void PressedToolItem(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() | DisableModuleButtons)
        {
            return;
        }
        var item = sender as GarlavexSelectableToolItem;
        if (item == null)
        {
            return;
        }
        Controller.Clone(item.Module.ShipModule);
        if (OnModuleSelected != null)
        {
            OnModuleSelected(item.Module.ShipModule.Blueprint.Name);
        }
    }

    /// <summary>
    /// The exit button only checks the general blocking state, not DisableToolbarButtons, so it
    /// still works when the other toolbar buttons are switched off.
    /// </summary>
    private void PressedExit(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui())
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        shipBuilder.ConfirmSound.Play();
        CloseShipBuilder();
    }
    
    private void CloseShipBuilder()
    {
        this.keyMappingWindow.HideWindow();
        this.shipBuilder.ExitBuilderMode();
    }

    private void PressedHelp(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() | DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        shipBuilder.ConfirmSound.Play();
        helpScreen.Show();
    }

    /// <summary>
    /// Every toolbar handler follows the same pattern: discard the selection, play the cancel sound
    /// and return if blocked or disabled, otherwise play the confirm sound and act.
    /// </summary>
    private void PressedRedo(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableUndoRedo || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        shipBuilder.ConfirmSound.Play();
        Controller.Redo();
    }

    private void PressedUndo(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableUndoRedo || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        shipBuilder.ConfirmSound.Play();
        Controller.Undo();
    }

    /// <summary>
    /// The incoming value is ignored; the field is flipped instead, and UpdateCloneToggle writes it
    /// back to the widget every frame.
    /// </summary>
    private void ToggledClone(IGarlavexWidget sender, bool value)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableClone || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        shipBuilder.ConfirmSound.Play();
        cloneToggle = !cloneToggle;
    }

    /// <summary>
    /// Load plays its own confirm sound, so this handler only plays the cancel sound on rejection.
    /// </summary>
    private void PressedLoad(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableSaveLoad || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }

        Load();
    }

    private void PressedSave(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableSaveLoad || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        Save();
    }

    private void PressedSaveAs(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableSaveLoad || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        SaveAs();
    }

    private void PressedNew(IGarlavexWidget sender)
    {
        Controller.DiscardSelection(true);
        if (DontHandleGui() || DisableToolbarButtons)
        {
            shipBuilder.CancelSound.Play();
            return;
        }
        New();
    }

    /// <summary>
    /// Input counts as busy while the key-bind box is shown, a save/load or confirm dialog is open,
    /// or outside code has set BlockInput.
    /// </summary>
    private bool DontHandleGui()
    {
        return (guiKeyBind != null && guiKeyBind.enabled || isSaveLoadDialogOpen || BlockInput);
    }

	/// <summary>
	/// The order matters: ghost visibility is reset, hotkeys may undo or redo, the held modules
	/// follow the cursor, and only then are hover effects, clicks and rotation evaluated against
	/// the new position.
	/// </summary>
	private void QueryController(Point screenPosition)
    {
        QuerySetup();
        QueryHotKeys();
        Controller.MoveToReplace(screenPosition);
        QueryEffect(screenPosition);
        QueryAction(screenPosition);
        QueryRotate();
	}

    private void QueryHotKeys()
    {
        if (DisableHotKeys)
        {
            return;
        }
        if (!DisableUndoRedo)
        {
            // In the editor, Shift replaces Ctrl as the undo/redo modifier. Holding Shift also
            // turns IsGroup off, so single-module mode is active at the same time.
            string left = "left ctrl";
            string right = "right ctrl";
            if (Application.isEditor)
            {
                left = "left shift";
                right = "right shift";
            }
            bool ctrl = Input.GetKey(left) || Input.GetKey(right);
            bool isZ = Input.GetKeyDown("z");
            bool isY = Input.GetKeyDown("y");
            // Both checks use key-down, so holding Ctrl+Z performs one undo per press, not one per
            // frame.
            if (ctrl && isZ)
            {
                shipBuilder.ConfirmSound.Play();
                Controller.DiscardSelection(true);
                Controller.Undo();
            }
            if (ctrl && isY)
            {
                shipBuilder.ConfirmSound.Play();
                Controller.DiscardSelection(true);
                Controller.Redo();
            }
        }
    }

    /// <summary>
    /// Runs every frame, so the ghost preview stays on and the real module stays hidden while the
    /// grid is being queried.
    /// </summary>
    private void QuerySetup()
    {
        Controller.ShowGhostModule = true;
        Controller.ShowRealModule = false;
    }

    /// <summary>
    /// Chooses the effect by priority. With no Shift held, group clone applies if the clone toggle
    /// is on and group grab otherwise. With Shift held, single clone applies if the toggle is on
    /// and single grab otherwise.
    /// </summary>
    private void QueryEffect(Point screenPosition)
    {
        if (DisableHoverEffects)
        {
            return;
        }
        if (IsGroupClone())
        {
            Controller.ShowGroupCloneEffect(screenPosition);
        }
        else if (IsGroupGrab())
        {
            Controller.ShowGroupGrabEffect(screenPosition);
        }
        else if (IsSingleClone())
        {
            Controller.ShowSingleCloneEffect(screenPosition);
        }
        else
        {
            Controller.ShowSingleGrabEffect(screenPosition);
        }
    }

    private void QueryAction(Point screenPosition)
    {
        // While modules are held, releasing the left button drops them at the cursor through
        // Replace.
        if (Controller.HasModulesSelected)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Controller.Replace(screenPosition);
            }
        }
        else
        {
            // With nothing held, right-button release on a module that needs a key binding opens
            // the mapping window instead of grabbing.
            if (Input.GetMouseButtonUp(1))
            {
                ShipModuleSB ghost = Controller.GetModule(screenPosition);
                if ((ghost != null) && ghost.RequireKeyBinding)
                {
                    ControllerModuleRequireKeyBinding(ghost);
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                if (Controller.HasModulesSelected)
                {
                    Controller.Replace(screenPosition);
                }
                // The disable flags push the choice down the chain. For example, with no Shift,
                // clone off and DisableGroupGrab set, the group branches fail, single clone is
                // off, and GrabSingle runs if DisableGrab is clear.
                if (IsGroupClone() && !DisableClone && !DisableGroupGrab)
                {
                    Controller.CloneGroup(screenPosition);
                }
                else if (IsGroupGrab() && !DisableGroupGrab)
                {
                    Controller.GrabGroup(screenPosition);
                }
                else if (IsSingleClone() && !DisableClone)
                {
                    Controller.Clone(screenPosition);
                }
                else if (!DisableGrab)
                {
                    Controller.GrabSingle(screenPosition);
                }
            }
        }
    }

    private void QueryRotate()
    {
        if (DisableRotate)
        {
            return;
        }
        // Scrolling up rotates one way and scrolling down the other, matching the RotateLeft and
        // RotateRight buttons. The select sound and OnModulesRotated are only raised when
        // something is subscribed.
        if (Input.GetButtonDown("RotateLeft") || Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            Controller.RotateReplace(Cursor.Position, true);
            if (OnModulesRotated != null)
            {
                OnModulesRotated(Controller.GetModules());
                shipBuilder.SelectSound.Play();
            }
        }
        if (Input.GetButtonDown("RotateRight") || Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            Controller.RotateReplace(Cursor.Position, false);
            if (OnModulesRotated != null)
            {
                shipBuilder.SelectSound.Play();
                OnModulesRotated(Controller.GetModules());
            }
        }
    }

    private void QueryExit()
    {
        // dont process exit builder input if the gui is blocking via some way
        // do this because we dont want to dispose the ship builder grid when exiting just because we press
        // ESC in a dialog which we just opened.
        if (keyMappingActive || isSaveLoadDialogOpen || BlockInput)
        {
            // Each blocked frame re-arms the skip, so the first frame after any dialog closes also
            // ignores Escape.
            skipOneFrameForInput = true;
            return;
        }
        else
        {
            if (skipOneFrameForInput)
            {
                //because we have to avoid the scenario where we press the help button, then the help opens
                //and the esc / exit hotkey bubbles to the grid and works. so this way we forcea single frame skip
                //for escape hotkey which is bound to exit-shipbuilder.
                skipOneFrameForInput = false;
                return;
            }
        }
        // Both the mapped ExitShipBuilder button and a raw Escape key close the builder unless
        // DisableExitHotKey is set.
        if (Input.GetButtonDown("ExitShipBuilder") || (Input.GetKeyDown(KeyCode.Escape)))
        {
            if (!DisableExitHotKey)
            {
                shipBuilder.CancelSound.Play();
                RepairPod.ConsumedInput = true;
                CloseShipBuilder();
            }
        }
    }

    private bool IsClone()
    {
        return cloneToggle;
    }

    /// <summary>
    /// Group mode is the default; holding either Shift key switches clicks and effects to
    /// single-module mode.
    /// </summary>
    private bool IsGroup()
    {
        return !(Input.GetKey(KeyCode.LeftShift) | Input.GetKey(KeyCode.RightShift));
    }

    /// <summary>
    /// IsSingleClone has no Shift check of its own. It only takes effect after IsGroupClone and
    /// IsGroupGrab have failed, which means Shift is held.
    /// </summary>
    private bool IsSingleClone()
    {
        return IsClone();
    }

    private bool IsGroupGrab()
    {
        return IsGroup();
    }

    private bool IsGroupClone()
    {
        return IsGroup() && IsClone();
    }

    /// <summary>
    /// Ctrl acts as a momentary inversion: pressing it flips clone mode and releasing it flips it
    /// back. For example, if the toolbar toggle is on, holding Ctrl grabs instead of cloning until
    /// the key is released.
    /// </summary>
    private void UpdateCloneToggle()
    {
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
        {
            cloneToggle = !cloneToggle;
        }

        if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
        {
            cloneToggle = !cloneToggle;
        }
        // The toolbar toggle is refreshed every frame, so it shows the current Ctrl-adjusted
        // state.
        guiCloneButton.toggleValue = cloneToggle;
    }

    /// <summary>
    /// The cast assumes AspectRatio has integer values 0 to 2; any other value goes outside the
    /// three-slot array.
    /// </summary>
    public ShipBuilderGUISettings Settings
    {
        get
        {
            return settings[(int) GarlavexWidgetManager.AspectRatio];
        }
    }

    /// <summary>
    /// The steps depend on each other: the skin is stored before CreateSettings reads styles from
    /// it, the tooltip settings exist before Instansiate hands them to the tooltip widget, and the
    /// snapshot is taken last so it matches the blueprint the controller holds.
    /// </summary>
    public void CreateGui(GUISkin skin, List<ShipBuilderModuleTracker.Module> modules, Camera activeCamera)
    {
        IngameGui.Show = false;
        guiSkin = skin;
        keyMappingWindow = new ModuleMapperWindow(Controller, Grid);
        keyMappingActive = false;

        ResetFlags();
        SetupToolTipSettings();
        SetupController();
        SetupCamera(activeCamera);
        Instansiate();
        InstansiateItems(modules);
        safeCopy = Controller.GetCurrentBlueprint().Clone();
        // The default ship's name is not kept as lastFilename, so a first Save on it opens the
        // Save As dialog.
        if (safeCopy.Name != null && safeCopy.Name != "DefaultShip")
        {
            lastFilename = safeCopy.Name;
        }
    }

    /// <summary>
    /// Undoes CreateGui: it detaches the widget tree, cleans up the tool items, unsubscribes from
    /// the controller and restores the in-game GUI.
    /// </summary>
    public void DestroyGui()
    {
        GarlavexWidgetManager.RemoveWidget(guiRoot);
        foreach (GarlavexToolItem item in guiToolItems.Values)
        {
            item.Cleanup();
        }
        guiToolItems.Clear();
        ReleaseController();
        guiSaveLoadDialog = null;
        IngameGui.Show = true;
    }

    private void Instansiate()
    {
        // All positions and styles come from the settings asset that matches the current aspect
        // ratio.
        SBGUIButtons buttons = Settings.ButtonLayout;

        guiRoot = new GarlavexGroup();
        guiRoot.position = new Rect(0, 0, GarlavexWidgetManager.Width, GarlavexWidgetManager.Height);
        GarlavexWidgetManager.AddWidget(guiRoot);

        guiLeftBackground = new GarlavexLabel();
        guiLeftBackground.position = Settings.LeftPanelLayout.Position;
        guiLeftBackground.style = guiSkin.GetStyle(Settings.LeftPanelLayout.Style);
        guiRoot.Add(guiLeftBackground);

        guiTopBackground = new GarlavexLabel();
        guiTopBackground.position = Settings.TopPanelLayout.Position;
        guiTopBackground.style = guiSkin.GetStyle(Settings.TopPanelLayout.Style);
        guiRoot.Add(guiTopBackground);

        guiToolBox = new GarlavexToolBox();
        guiToolBox.position = Settings.ToolBoxLayout.Position;
        guiToolBox.Skin = guiSkin;
        guiRoot.Add(guiToolBox);

        guiTools = new GarlavexToolGroup();
        guiTools.Header.content.text = "Tools";
        guiToolBox.Groups.Add(guiTools);

        guiModules = new GarlavexToolGroup();
        guiModules.Header.content.text = "Modules";
        guiToolBox.Groups.Add(guiModules);

        guiNewButton = new GarlavexButton();
        guiNewButton.position = buttons.NewShipLayout.Position;
        guiNewButton.enabledStyle = guiSkin.GetStyle(buttons.NewShipLayout.Style);
        guiNewButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "New Ship");
        guiNewButton.Pressed += PressedNew;
        guiRoot.Add(guiNewButton);

        guiSaveButton = new GarlavexButton();
        guiSaveButton.position = buttons.SaveShipLayout.Position;
        guiSaveButton.enabledStyle = guiSkin.GetStyle(buttons.SaveShipLayout.Style);
        guiSaveButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Save Ship");
        guiSaveButton.Pressed += PressedSave;
        guiRoot.Add(guiSaveButton);

        guiSaveAsButton = new GarlavexButton();
        guiSaveAsButton.position = buttons.SaveAsShipLayout.Position;
        guiSaveAsButton.enabledStyle = guiSkin.GetStyle(buttons.SaveAsShipLayout.Style);
        guiSaveAsButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Save Ship As...");
        guiSaveAsButton.Pressed += PressedSaveAs;
        guiRoot.Add(guiSaveAsButton);

        guiShipLabel = new GarlavexLabel();
        guiShipLabel.position = buttons.ShipLabelLayout.Position;
        guiShipLabel.style = guiSkin.GetStyle(buttons.ShipLabelLayout.Style);
        guiRoot.Add(guiShipLabel);

        guiLoadButton = new GarlavexButton();
        guiLoadButton.position = buttons.LoadShipLayout.Position;
        guiLoadButton.enabledStyle = guiSkin.GetStyle(buttons.LoadShipLayout.Style);
        guiLoadButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Load Ship");
        guiLoadButton.Pressed += PressedLoad;
        guiRoot.Add(guiLoadButton);

        guiCloneButton = new GarlavexToggle();
        guiCloneButton.position = buttons.CloneShipLayout.Position;
        guiCloneButton.style = guiSkin.GetStyle(buttons.CloneShipLayout.Style);
        guiCloneButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Clone Module Tool (Ctrl)");
        guiCloneButton.ValueChanged += ToggledClone;
        guiRoot.Add(guiCloneButton);

        guiUndoButton = new GarlavexButton();
        guiUndoButton.position = buttons.UndoShipLayout.Position;
        guiUndoButton.enabledStyle = guiSkin.GetStyle(buttons.UndoShipLayout.Style);
        guiUndoButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Undo (Ctrl+z)");
        guiUndoButton.Pressed += PressedUndo;
        guiRoot.Add(guiUndoButton);

        guiRedoButton = new GarlavexButton();
        guiRedoButton.position = buttons.RedoShipLayout.Position;
        guiRedoButton.enabledStyle = guiSkin.GetStyle(buttons.RedoShipLayout.Style);
        guiRedoButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Redo (Ctrl+y)");
        guiRedoButton.Pressed += PressedRedo;
        guiRoot.Add(guiRedoButton);

        var helpSelectionHighlight = new TutorialSelectionEffect(TutorialSelectionEffect.SelectionType.ExitButton);
        guiHelpButton = new GarlavexSelectableButton(helpSelectionHighlight);
        guiHelpButton.position = buttons.HelpShipLayout.Position;
        guiHelpButton.enabledStyle = guiSkin.GetStyle(buttons.HelpShipLayout.Style);
        guiHelpButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Help");
        guiHelpButton.Pressed += PressedHelp;
        guiRoot.Add(guiHelpButton);

        var exitSelectionHighlight = new TutorialSelectionEffect(TutorialSelectionEffect.SelectionType.ExitButton);
        guiExitButton = new GarlavexSelectableButton(exitSelectionHighlight);
        guiExitButton.position = buttons.ExitShipLayout.Position;
        guiExitButton.enabledStyle = guiSkin.GetStyle(buttons.ExitShipLayout.Style);
        guiExitButton.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + "Exit (Enter)");
        guiExitButton.Pressed += PressedExit;
        guiRoot.Add(guiExitButton);

        guiToolTip = new GarlavexToolTip();
        guiToolTip.Grid = Grid;
        guiToolTip.Controller = Controller;
        guiToolTip.TooltipGridModules = ttsGridModule;
        guiToolTip.TooltipGUIModules = ttsGuiModule;
        guiToolTip.TooltipToolbar = ttsToolBar;
        guiRoot.Add(guiToolTip);

        // The key-bind box starts disabled. DontHandleGui treats it as blocking only while it is
        // enabled.
        guiKeyBind = new GarlavexBox();
        guiKeyBind.position = new Rect(0, 0, 200, 50);
        guiKeyBind.content = new GUIContent("Press a key to bind to the tool");
        guiKeyBind.enabled = false;

        var guiKeyBinCenter = new GarlavexCenterWidgets();
        // The box is placed inside a fixed 1024 by 768 centering container, not in the full-screen
        // root.
        guiKeyBinCenter.position = new Rect(0, 0, 1024, 768);
        guiKeyBinCenter.AddWidget(guiKeyBind);
        guiRoot.Add(guiKeyBinCenter);

        // The tutorial highlights are added after every other widget in the root.
        guiRoot.Add(exitSelectionHighlight);
        guiRoot.Add(helpSelectionHighlight);

        // Dialog results come back through these events, which clear isSaveLoadDialogOpen and
        // resume any pending load or new action.
        guiSaveLoadDialog = new SaveLoadDialog();
        guiSaveLoadDialog.OnCanceled += LoadSaveCancel;
        guiSaveLoadDialog.OnShipLoaded += LoadSaveLoaded;
        guiSaveLoadDialog.OnShipSaved += LoadSaveSaved;
    }

    /// <summary>
    /// With a known filename, the live blueprint is renamed, marked saved and written at once.
    /// After that the snapshot is refreshed and any pending load or new action runs. Otherwise the
    /// save is deferred to the dialog, and LoadSaveSaved finishes the job.
    /// </summary>
    private void Save()
    {
        shipBuilder.ConfirmSound.Play();
        if (lastFilename == null || isDefaultShip)
        {
            SaveAs();
        }
        else
        {
            ShipBlueprint blueprint = Controller.GetCurrentBlueprint();
            blueprint.Name = lastFilename;
            blueprint.Saved = true;
            ShipBlueprint.SaveShip(blueprint);
            safeCopy = blueprint.Clone();
            if (openLoadAfterSave)
            {
                openLoadAfterSave = false;
                ConfirmLoad();
            }
            if (createNewAfterSave)
            {
                createNewAfterSave = false;
                ConfirmNew();
            }
        }
    }

    private void SaveAs()
    {
        shipBuilder.ConfirmSound.Play();
        ShipBlueprint blueprint = Controller.GetCurrentBlueprint();
        guiSaveLoadDialog.ShowSaveDialog(shipBuilder, blueprint);
        isSaveLoadDialogOpen = true;
    }

    private void Load()
    {
        shipBuilder.ConfirmSound.Play();
        // Changes are detected against the snapshot, not the Saved flag. Edits that are later
        // undone back to the snapshot therefore open the load dialog directly.
        bool shipChanged = !ShipBlueprint.IsSameShip(safeCopy, Controller.GetCurrentBlueprint());
        if (shipChanged)
        {
            GUIDialogs.ConfirmDialog.Show(HandleConfirmLoad, "Do you want to save your ship?", "Yes", "No", "Cancel");
            // The confirm dialog reuses the dialog-open flag so grid input stays blocked until
            // HandleConfirmLoad settles it.
            isSaveLoadDialogOpen = true;
        }
        else
        {
            ConfirmLoad();
        }
    }

    private void New()
    {
        shipBuilder.ConfirmSound.Play();
        bool shipChanged = !ShipBlueprint.IsSameShip(safeCopy, Controller.GetCurrentBlueprint());
        if (shipChanged)
        {
            GUIDialogs.ConfirmDialog.Show(HandleConfirmNew, "Do you want to save your ship?", "Yes", "No", "Cancel");
            isSaveLoadDialogOpen = true;
        }
        else
        {
            ConfirmNew();
        }
    }

    /// <summary>
    /// Records the pending load before saving. A direct Save opens the load dialog straight away; a
    /// Save As defers it to LoadSaveSaved.
    /// </summary>
    private void ConfirmSaveThenLoad()
    {
        openLoadAfterSave = true;
        Save();
    }

    private void ConfirmSaveThenNew()
    {
        createNewAfterSave = true;
        Save();
    }

    private void ConfirmLoad()
    {
        guiSaveLoadDialog.ShowLoadDialog(shipBuilder);
        isSaveLoadDialogOpen = true;
    }

    /// <summary>
    /// Replaces the ship with one built from scratch around a single module blueprint. Clearing
    /// lastFilename makes the next Save open the Save As dialog. The dialog flag is also cleared
    /// here because the confirm dialog may have set it.
    /// </summary>
    private void ConfirmNew()
    {
        lastFilename = null;
        var blueprint = ShipBlueprint.CreateFromScratch(new ShipModuleBlueprint("Standard", "Cabin3x3"));
        Controller.ReplaceCurrentShip(blueprint, true);
        isSaveLoadDialogOpen = false;
        isDefaultShip = false;
        safeCopy = blueprint.Clone();
    }

    private void Cancel()
    {
        shipBuilder.CancelSound.Play();
        isSaveLoadDialogOpen = false;
    }
    /// <summary>
    /// OK means the user chose to save first, No discards the changes and opens the load dialog,
    /// and Cancel only closes the prompt.
    /// </summary>
    private void HandleConfirmLoad(ConfirmDialog.Result result)
    {
        switch (result)
        {
            case ConfirmDialog.Result.Cancel:
                Cancel();
                break;
            case ConfirmDialog.Result.OK:
                ConfirmSaveThenLoad();
                break;
            case ConfirmDialog.Result.No:
                shipBuilder.CancelSound.Play();
                ConfirmLoad();
                break;
        }
    }

    private void HandleConfirmNew(ConfirmDialog.Result result)
    {
        switch (result)
        {
            case ConfirmDialog.Result.Cancel:
                Cancel();
                break;
            case ConfirmDialog.Result.OK:
                ConfirmSaveThenNew();
                break;
            case ConfirmDialog.Result.No:
                shipBuilder.CancelSound.Play();
                ConfirmNew();
                break;
        }
    }

    /// <summary>
    /// Pending actions run before the Saved flag and snapshot are updated. After a save-then-new,
    /// the snapshot taken here is therefore of the fresh ship, not the one just saved.
    /// </summary>
    private void LoadSaveSaved(string name)
    {
        lastFilename = name;
        isSaveLoadDialogOpen = false;
        isDefaultShip = false;
        if (openLoadAfterSave)
        {
            openLoadAfterSave = false;
            ConfirmLoad();
        }
        if (createNewAfterSave)
        {
            createNewAfterSave = false;
            ConfirmNew();
        }
        this.Controller.GetCurrentBlueprint().Saved = true;
        safeCopy = Controller.GetCurrentBlueprint().Clone();
    }

    /// <summary>
    /// The snapshot is marked saved before it is cloned, so the controller's copy also starts out
    /// clean.
    /// </summary>
    private void LoadSaveLoaded(ShipBlueprint loadedShipBlueprint)
    {
        lastFilename = loadedShipBlueprint.Name;
        isSaveLoadDialogOpen = false;
        openLoadAfterSave = false;
        createNewAfterSave = false;
        loadedShipBlueprint.Saved = true;
        safeCopy = loadedShipBlueprint.Clone();
        // The controller receives its own clone, so edits to the live blueprint never reach the
        // snapshot.
        Controller.ReplaceCurrentShip(safeCopy.Clone(), true);
        // Loading a ship named DefaultShip, in any letter case, makes the next Save open the Save
        // As dialog instead of overwriting it.
        isDefaultShip = safeCopy.Name.Equals("defaultship", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Closing the dialog drops any pending load or new action, so a cancelled save-first leaves
    /// the current ship in place.
    /// </summary>
    private void LoadSaveCancel()
    {
        isSaveLoadDialogOpen = false;
        openLoadAfterSave = false;
        createNewAfterSave = false;
    }

    /// <summary>
    /// Each module gets a toolbar item and a tutorial highlight. Duplicate blueprint names make
    /// Dictionary.Add throw. Items of any part type other than Tool or Module are registered and
    /// highlighted but placed in neither group.
    /// </summary>
    private void InstansiateItems(List<ShipBuilderModuleTracker.Module> list)
    {
        foreach (ShipBuilderModuleTracker.Module module in list)
        {
            var highlight = new TutorialSelectionEffect(TutorialSelectionEffect.SelectionType.GUIModule);
            var item = new GarlavexSelectableToolItem(module, highlight);
            item.Pressed += PressedToolItem;
            item.TextOverlayStyle = guiSkin.FindStyle("TTGuiModuleOverlay");
            item.TextOverlayStyleDisabled = guiSkin.FindStyle("TTGuiModuleOverlayDisabled");

            guiRoot.Add(highlight);
            guiToolItems.Add(module.ShipModule.Blueprint.Name, item);
            ShipPart shipPartType = module.ShipModule.Blueprint.GetShipPartType();
            if (shipPartType == ShipPart.Tool)
            {
                guiTools.Grid.Items.Add(item);
            }
            if (shipPartType == ShipPart.Module)
            {
                guiModules.Grid.Items.Add(item);
            }
        }
    }

    private void InstansiateGrid(Camera currentCamera)
    {
        lineDrawer = currentCamera.gameObject.GetComponent(typeof(LineDrawer)) as LineDrawer;

        if (lineDrawer != null)
        {
            return;
        }
        lineDrawer = currentCamera.gameObject.AddComponent(typeof(LineDrawer)) as LineDrawer;
        lineDrawer.Lines = new Line[2];
        Vector3 corner = Grid.LowerLeftCorner();
        float worldLeft = corner.x;
        float worldRight = corner.x + 42f;
        float worldTop = corner.y + 42f;
        float worldBottom = corner.y;

	    Line horizontalLines = new Line();
    	horizontalLines.Vertices = new Vector3[44];
    	for (int i = 0; i < horizontalLines.Vertices.Length; i += 2)
    	{
    		Vector3 v = new Vector3(0, worldBottom + (i / 2) * 2f, corner.z);
    		Vector3 w = v;
    		bool flipSign = ((i / 2) & 1) == 1;
    		if (flipSign)
    		{
    			v.x = worldRight;
    			w.x = worldLeft;
    		}
    		else
    		{
    			v.x = worldLeft;
    			w.x = worldRight;
    		}
    		horizontalLines.Vertices[i] = v;
    		horizontalLines.Vertices[i + 1] = w;
    	}
        lineDrawer.Lines[0] = horizontalLines;
	
    	Line verticalLines = new Line();
    	verticalLines.Vertices = new Vector3[44];
    	for (int i = 0; i < verticalLines.Vertices.Length; i += 2)
    	{
    		Vector3 v = new Vector3(worldLeft + (i / 2) * 2f, 0, corner.z);
    		Vector3 w = v;
    		bool flipSign = ((i / 2) & 1) == 1;
    		if (flipSign)
    		{
    			v.y = worldBottom;
    			w.y = worldTop;
    		}
    		else
    		{
    			v.y = worldTop;
    			w.y = worldBottom;
    		}
            verticalLines.Vertices[i] = v;
            verticalLines.Vertices[i + 1] = w;
        }
        lineDrawer.Lines[1] = verticalLines;
    }

    /// <summary>
    /// Makes the camera orthographic with a half-height of 23 units, so 46 units are visible
    /// vertically. It is then shifted left of the grid by half the extra width. For example, at
    /// 1600 by 900 the width is about 81.8 units and the camera x is the grid x minus about 17.9.
    /// </summary>
    private void SetupCamera(Camera activeCamera)
    {
        Camera cameraToPlaceInGridSpace = activeCamera;
        cameraToPlaceInGridSpace.orthographic = true;
        float widthVsHeight = 1.0f;
        float gridToPlaceInCameraOffCenter = widthVsHeight;
        if (gridToPlaceInCameraOffCenter > 1.0f)
        {
            gridToPlaceInCameraOffCenter = 1.0f;
            widthVsHeight = gridToPlaceInCameraOffCenter;
        }
        if (gridToPlaceInCameraOffCenter <= 0.05f)
        {
            gridToPlaceInCameraOffCenter = 0.05f;
            widthVsHeight = gridToPlaceInCameraOffCenter;
        }
        cameraToPlaceInGridSpace.orthographicSize = 23;
        float verticalDistance = cameraToPlaceInGridSpace.orthographicSize * 2.0f;
        float aspect = (float) Screen.width / Screen.height;
        float horizontalDistance = aspect * verticalDistance;
        // The negative z offset places the camera in front of the grid. With identity rotation the
        // camera looks along positive z.
        float zDelta = -10.0f;
        float newXPosition = (horizontalDistance - verticalDistance) / -2.0f * gridToPlaceInCameraOffCenter + Grid.transform.position.x;
        var cameraOrigin = new Vector3(newXPosition, Grid.transform.position.y, Grid.transform.position.z + zDelta);
        cameraToPlaceInGridSpace.transform.position = cameraOrigin;
        cameraToPlaceInGridSpace.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Each tooltip kind gets its own window size and style names. These styles must exist in the
    /// skin stored by CreateGui.
    /// </summary>
    private void SetupToolTipSettings()
    {
        ttsGridModule = CreateSettings(50, 50, "TTGridModuleWindow", "TTGridModuleHeading", "TTGridModuleText");
        ttsGuiModule = CreateSettings(300, 200, "TTGuiModuleWindow", "TTGuiModuleHeading", "TTGuiModuleText");
        ttsToolBar = CreateSettings(250, 25, "TTToolbarWindow", "TTToolbarHeading", "TTToolbarText");
    }

    /// <summary>
    /// Paired with ReleaseController, so the handlers are not left subscribed after DestroyGui.
    /// </summary>
    private void SetupController()
    {
        Controller.OnModuleRequireKeyBinding += ControllerModuleRequireKeyBinding;
        Controller.OnConfirmReplace += ControllerConfirmReplace;
        Controller.OnConfirmPlace += ControllerConfirmPlace;
    }

    private void ReleaseController()
    {
        Controller.OnModuleRequireKeyBinding -= ControllerModuleRequireKeyBinding;
        Controller.OnConfirmReplace -= ControllerConfirmReplace;
        Controller.OnConfirmPlace -= ControllerConfirmPlace;
    }

    private TooltipSettings CreateSettings(int width, int height, string windowStyle, string headingStyle, string textStyle)
    {
        TooltipSettings result = new TooltipSettings();
        result.WindowWidth = width;
        result.WindowHeight = height;
        result.WindowStyle = guiSkin.GetStyle(windowStyle);
        result.HeadingStyle = guiSkin.GetStyle(headingStyle);
        result.TextStyle = guiSkin.GetStyle(textStyle);
        return result;
    }

    /// <summary>
    /// Called from CreateGui so every session starts with all features on. DisableExitHotKey is not
    /// reset here and keeps its previous value.
    /// </summary>
    private void ResetFlags()
    {
        BlockInput = false;
        DisableHotKeys = false;
        DisableUndoRedo = false;
        DisableSaveLoad = false;
        DisableHoverEffects = false;
        DisableClone = false;
        DisableGroupGrab = false;
        DisableGrab = false;
        DisableRotate = false;
        DisableToolbarButtons = false;
        DisableModuleButtons = false;
    }

    /// <summary>
    /// Set by outside code to block all grid and toolbar input. The key-binding flow sets and
    /// clears it as well.
    /// </summary>
    public bool BlockInput;
    public bool DisableHotKeys;
    public bool DisableUndoRedo;
    public bool DisableSaveLoad;
    public bool DisableHoverEffects;
    public bool DisableClone;
    public bool DisableGroupGrab;
    public bool DisableGrab;
    public bool DisableRotate;
    public bool DisableToolbarButtons;
    public bool DisableModuleButtons;
    public bool DisableExitHotKey;
}
