/*
 * Modal confirmation dialog built from a window holding a frame box, a text label and three
 * buttons, shown either as OK/Cancel with two buttons or as Yes/No/Cancel with three. A Show
 * overload stores the caller's callback, sets the text, tooltips and styles, places the buttons,
 * then adds the window to the widget manager and focuses it. The stored callback is what marks the
 * dialog active. The owner must call Update every frame so skin styles are reapplied, Escape and
 * Return are read and focus is kept. A button press or key ends the dialog through Hide(Result),
 * which removes the window and invokes the callback once.
 */
using UnityEngine;

public class ConfirmDialog {
    /// <summary>
    /// OK and Yes share the value 1, so either name matches a confirm. Cancel is 0 and No is 2.
    /// </summary>
    public enum Result {
        Cancel,
        OK,
        Yes = 1,
        No = 2,
    }

    GUIData_ConfirmDialog settings;

    GarlavexWindow guiWindow;
    GarlavexBox guiWindowFrame;
    GarlavexLabel guiText;
    GarlavexButton guiYes;
    GarlavexButton guiNo;
    GarlavexButton guiCancel;

    /// <summary>
    /// Set by each Show so the first HandleInput after showing reads no keys. GetKeyDown stays true
    /// for the whole frame, so without this a Return or Escape in the frame that opened the dialog
    /// would answer it at once.
    /// </summary>
    bool firstFrame;
    /// <summary>
    /// Non-null exactly while the dialog is shown; DialogActive reads nothing else.
    /// </summary>
    System.Action<Result> resultCallback;

    /// <summary>
    /// Settings must be stored first, because CreateGUIObjects sizes and centres the window from
    /// them.
    /// </summary>
    public ConfirmDialog(GUIData_ConfirmDialog guiSettings) {
        // Save settings
        settings = guiSettings;

        // Construct elements
        CreateGUIObjects();

        // Update display according to settings
        UpdateGUISettings();
    }

    public bool DialogActive {
        get { return resultCallback != null; }
    }
    
    /// <summary>
    /// The mode is read back from whether the No button is enabled, and each Show overload sets
    /// that flag.
    /// </summary>
    public bool IsYesNoCancelMode {
        get { return guiNo.enabled; }
    }

    public bool IsOKCancelMode {
        get { return !guiNo.enabled; }
    }

    /// <summary>
    /// Two-button form; null styles fall back to the skin's default button styles.
    /// </summary>
    public void Show(System.Action<Result> resultCallback, string text, string confirmTooltip, string cancelTooltip) {
        Show(resultCallback, text, confirmTooltip, cancelTooltip, null, null);
    }

    public void Show(System.Action<Result> resultCallback, string text, string confirmTooltip, string cancelTooltip, GUIStyle confirmStyle, GUIStyle cancelStyle) {
        if (resultCallback == null) {
            throw new System.ArgumentNullException("resultCallback");
        }

        this.resultCallback = resultCallback;
        guiText.content = new GUIContent(text);
        // The buttons carry no text, only a tooltip string with TimedTooltip.TooltipPrefix put in
        // front.
        guiYes.content = new GUIContent("", TimedTooltip.TooltipPrefix + confirmTooltip);
        guiCancel.content = new GUIContent("", TimedTooltip.TooltipPrefix + cancelTooltip);
        // Disabling No puts the dialog in OK/Cancel mode, which is the only mode where HandleInput
        // accepts Return.
        guiNo.enabled = false;

        if (confirmStyle == null) {
            guiYes.enabledStyle = settings.SkinToUse.FindStyle("ButtonOK");
        } else {
            guiYes.enabledStyle = confirmStyle;
        }

        if (cancelStyle == null) {
            guiCancel.enabledStyle = settings.SkinToUse.FindStyle("ButtonExit");
        } else {
            guiCancel.enabledStyle = cancelStyle;
        }

        // Buttons are placed before the window is added, so the first drawn frame already has the
        // right layout.
        PositionConfirmButtons();

        GarlavexWidgetManager.AddWidget(guiWindow);
        guiWindow.SetFocus();

        firstFrame = true;
    }

    public void Show(System.Action<Result> resultCallback, string text, string yesTooltip, string noTooltip, string cancelTooltip) {
        Show(resultCallback, text, yesTooltip, noTooltip, cancelTooltip, null, null, null);
    }
    
    /// <summary>
    /// Three-button form; here Return is ignored and only the buttons or Escape close the dialog.
    /// </summary>
    public void Show(System.Action<Result> resultCallback, string text, string yesTooltip, string noTooltip, string cancelTooltip, GUIStyle yesStyle, GUIStyle noStyle, GUIStyle cancelStyle) {
        if (resultCallback == null) {
            throw new System.ArgumentNullException("resultCallback");
        }

        this.resultCallback = resultCallback;
        guiText.content.text = text;
        guiYes.content = new GUIContent("", TimedTooltip.TooltipPrefix + yesTooltip);
        guiNo.content = new GUIContent("", TimedTooltip.TooltipPrefix + noTooltip);
        guiCancel.content = new GUIContent("", TimedTooltip.TooltipPrefix + cancelTooltip);
        guiNo.enabled = true;

        if (yesStyle == null) {
            guiYes.enabledStyle = settings.SkinToUse.FindStyle("ButtonOK");
        } else {
            guiYes.enabledStyle = yesStyle;
        }

        if (noStyle == null) {
            guiNo.enabledStyle = settings.SkinToUse.FindStyle("ButtonNo");
        } else {
            guiNo.enabledStyle = noStyle;
        }

        if (cancelStyle == null) {
            guiCancel.enabledStyle = settings.SkinToUse.FindStyle("ButtonExit");
        } else {
            guiCancel.enabledStyle = cancelStyle;
        }

        PositionYesNoButtons();

        GarlavexWidgetManager.AddWidget(guiWindow);
        guiWindow.SetFocus();

        firstFrame = true;
    }

    /// <summary>
    /// Settings are reapplied every frame, so changes to the settings asset show while the dialog
    /// is open. The second DialogActive check is needed because HandleInput may have closed the
    /// dialog, or the callback may have opened it again.
    /// </summary>
    public void Update() {
        if (DialogActive) {
            UpdateGUISettings();

            HandleInput();

            // If the dialog is still active, update the focus
            if (DialogActive) {
                guiWindow.SetFocus();
            }
        }
    }

    /// <summary>
    /// Closes without invoking the callback, so the caller receives no result.
    /// </summary>
    public void Hide() {
        GarlavexWidgetManager.RemoveWidget(guiWindow);
        resultCallback = null;
    }

    void Hide(Result result) {
        GarlavexWidgetManager.RemoveWidget(guiWindow);
        // The callback is cleared before it is invoked, so a Show called from inside it keeps its
        // own callback and leaves the dialog active.
        System.Action<Result> callback = resultCallback;
        resultCallback = null;
        callback.Invoke(result);
    }

    /// <summary>
    /// Escape gives Cancel in both modes, and Return gives OK only in OK/Cancel mode.
    /// </summary>
    void HandleInput() {
        if (firstFrame) {
            firstFrame = false;
            return;
        }
        
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape wins over a Return on the same frame, so the dialog closes only once.
            Hide(Result.Cancel);
            return;
        }

        if (IsOKCancelMode && Input.GetKeyDown(KeyCode.Return)) {
            Hide(Result.OK);
        }
    }

    // Place buttons altogether in the middle, leaving a gap between them
    void PositionYesNoButtons() {
        // Centres each button in one third of ButtonArea. For x 100, width 300 and ButtonWidth 60:
        // totalSpace is 100 and startx is 70, so the buttons start at 120, 220 and 320, with
        // centres at 150, 250 and 350.
        float totalSpace = settings.ButtonArea.width / 3;
        float startx = settings.ButtonArea.x - settings.ButtonWidth / 2f;
        float y = settings.ButtonArea.y;
        guiYes.position = new Rect(startx + (totalSpace * 0.5f), y, settings.ButtonWidth, settings.ButtonHeight);
        guiNo.position = new Rect(startx + (totalSpace * 1.5f), y, settings.ButtonWidth, settings.ButtonHeight);
        guiCancel.position = new Rect(startx + (totalSpace * 2.5f), y, settings.ButtonWidth, settings.ButtonHeight);
    }

    // Place buttons altogether in the middle, leaving a gap between them
    void PositionConfirmButtons() {
        // Centres each button in one half of ButtonArea. For x 100, width 300 and ButtonWidth 60:
        // totalSpace is 150, so OK starts at 145 and Cancel at 295, with centres at 175 and 325.
        float totalSpace = settings.ButtonArea.width / 2;
        float startx = settings.ButtonArea.x - settings.ButtonWidth / 2f;
        float y = settings.ButtonArea.y;
        guiYes.position = new Rect(startx + (totalSpace * 0.5f), y, settings.ButtonWidth, settings.ButtonHeight);
        guiCancel.position = new Rect(startx + (totalSpace * 1.5f), y, settings.ButtonWidth, settings.ButtonHeight);
    }

    /// <summary>
    /// Button handlers are attached once here, so every later Show reuses the same widgets. The
    /// window is centred in the manager's area: a width of 800 with a settings width of 400 gives x
    /// 200.
    /// </summary>
    void CreateGUIObjects() {
        guiWindowFrame = new GarlavexBox();
        guiText = new GarlavexLabel();
        guiYes = new GarlavexButton();
        guiNo = new GarlavexButton();
        guiCancel = new GarlavexButton();

        guiWindowFrame.content = GUIContent.none;

        guiYes.Pressed += YesPressed;
        guiNo.Pressed += NoPressed;
        guiCancel.Pressed += CancelPressed;

        guiWindow = new GarlavexWindow();
        guiWindow.AddWidget(guiWindowFrame);
        guiWindow.AddWidget(guiText);
        guiWindow.AddWidget(guiYes);
        guiWindow.AddWidget(guiNo);
        guiWindow.AddWidget(guiCancel);
        guiWindow.Movable = false;
        guiWindow.position = new Rect((GarlavexWidgetManager.Width - settings.Width) / 2f, (GarlavexWidgetManager.Height - settings.Height) / 2f, settings.Width, settings.Height);
    }

    void UpdateGUISettings() {
        guiWindowFrame.style = settings.SkinToUse.FindStyle("BoxWindow");
        guiText.style = settings.SkinToUse.FindStyle("label");

        // The frame sits at (0, 0) with the window's own size, so it covers the whole window.
        guiWindowFrame.position = new Rect(0, 0, settings.Width, settings.Height);
        guiText.position = settings.Text;
    }

    /// <summary>
    /// Result.OK has the same value as Result.Yes, so this serves both modes.
    /// </summary>
    void YesPressed(IGarlavexWidget sender) {
        Hide(Result.OK);
    }

    void NoPressed(IGarlavexWidget sender) {
        Hide(Result.No);
    }

    void CancelPressed(IGarlavexWidget sender) {
        Hide(Result.Cancel);
    }
}
