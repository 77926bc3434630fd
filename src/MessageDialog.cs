using System;
using UnityEngine;
using Event = UnityEngine.Event;
using GUI = UnityEngine.GUI;
using GUIContent = UnityEngine.GUIContent;
using GUISkin = UnityEngine.GUISkin;
using GUIStyle = UnityEngine.GUIStyle;
using KeyCode = UnityEngine.KeyCode;
using Rect = UnityEngine.Rect;

/// <summary>
/// Message dialog box.
/// </summary>
public class MessageDialog
{
	/// <summary>
	/// Single-button dialog; it counts as open exactly while resultCallback is non-null.
	/// </summary>
	private GUIData_MessageDialog settings;
	
	// Window
	private GarlavexWindow guiWindow;
	private GarlavexBox guiWindowFrame;
	private GarlavexLabel guiText;
	private GarlavexButton guiOK;
	
	/// <summary>
	/// A result delegate in the futer. It's invoked when the dialog is closed. Should be NULL while dialog is closed.
	/// </summary>
	public Action resultCallback = null;
	
	/********** Constructor **********/
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MessageDialog"/> class.
	/// </summary>
	/// <param name='guiSettings'>
	/// GUI dialog settings.
	/// </param>
	public MessageDialog(GUIData_MessageDialog guiSettings)
	{
		settings = guiSettings;
		
		CreateGUIObjects();
		UpdateGUISettings();
	}
	
	/********** Properties **********/
	
	/// <summary>
	/// Is the dialog active (shown)
	/// </summary>
	public bool DialogActive
	{
		get { return (resultCallback != null); }
	}
	
	/********** Methods **********/
	
	/// <summary>
	/// Display and show the dialog.
	/// </summary>
	/// <param name="resultCallback">
	/// A result callback delegate. Is invoked when dialog is closed.
	/// </param>
	/// <param name="text">
	/// The text to display in the dialog box.
	/// </param>
	/// <param name="okTooltip">
	/// Ok button tooltip text.
	/// </param>
	public void Show(Action resultCallback, string text, string okTooltip)
	{
		Show(resultCallback, text, okTooltip, null);
	}
	
	/// <summary>
	/// Display and show the dialog.
	/// </summary>
	/// <param name="resultCallback">
	/// A result callback delegate. Is invoked when dialog is closed.
	/// </param>
	/// <param name="text">
	/// The text to display in the dialog box.
	/// </param>
	/// <param name="okTooltip">
	/// Ok button tooltip text.
	/// </param>
	/// <param name="buttonStyle">
	/// A custom button style to use. Set to 'null' to use default ok button.
	/// </param>
	public void Show(Action resultCallback, string text, string okTooltip, GUIStyle buttonStyle)
	{
		// A null callback would leave the dialog shown yet reported inactive, so it is refused.
		if (resultCallback == null) {
            throw new System.ArgumentNullException("resultCallback");
        }
        this.resultCallback = resultCallback;
		
        guiText.content = new GUIContent(text);
		// The tooltip text is prefixed for TimedTooltip, and the button itself shows no caption.
		guiOK.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + okTooltip);
		
		if (buttonStyle == null) {
			guiOK.enabledStyle = settings.SkinToUse.FindStyle("ButtonOK");
		} else {
			guiOK.enabledStyle = buttonStyle;
		}
			
		GarlavexWidgetManager.AddWidget(guiWindow);
		guiWindow.SetFocus();
	}
	
	/// <summary>
	/// Updates the dialog. Hsould normally be called once per frame.
	/// </summary>
	public void Update()
	{
		if (DialogActive)
		{
			UpdateGUISettings();
			// Focus is reclaimed every frame so other windows cannot take it while the dialog is
			// open.
			guiWindow.SetFocus();
		}
	}
	
	/// <summary>
	/// Instantly hide the dialog.
	/// </summary>
	public void Hide()
	{
		GarlavexWidgetManager.RemoveWidget(guiWindow);
        // Clears the callback without calling it, so hiding is not the same as pressing OK.
        resultCallback = null;
	}
	
	/********** Private methods **********/
	
	/// <summary>
	/// Event invoked when the OK button is pressed.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	private void OKButtonPressed(IGarlavexWidget sender)
	{
		GarlavexWidgetManager.RemoveWidget(guiWindow);
		
		// The callback is cleared before it runs, so a Show made from inside it keeps its own
		// callback and leaves the dialog active.
		Action callback = resultCallback;
        resultCallback = null;
		callback();
	}
	
	/// <summary>
	/// Creates the GUI objects.
	/// </summary>
	private void CreateGUIObjects()
	{
		guiWindowFrame = new GarlavexBox();
		guiText = new GarlavexLabel();
		guiOK = new GarlavexButton();
		
		guiWindowFrame.content = GUIContent.none;
		guiOK.Pressed += OKButtonPressed;

		
		guiWindow = new GarlavexWindow();
		guiWindow.AddWidget(guiWindowFrame);
		guiWindow.AddWidget(guiText);
		guiWindow.AddWidget(guiOK);
		guiWindow.Movable = false;
		
		// Centres the window on the manager's area once; later size changes do not re-centre it.
		guiWindow.position = new Rect((GarlavexWidgetManager.Width - settings.Width) / 2f, // x
			(GarlavexWidgetManager.Height - settings.Height) / 2f, // y
			settings.Width, settings.Height);
	}

	/// <summary>
	/// Updates the GUI settings.
	/// </summary>
	private void UpdateGUISettings()
	{
		guiWindowFrame.style = settings.SkinToUse.FindStyle("BoxWindow");
		guiText.style = settings.SkinToUse.FindStyle("label");

	    guiWindowFrame.position = new Rect(0, 0, settings.Width, settings.Height);
		
		guiText.position = settings.Text;
		
		// Centres the OK button horizontally and places its top ButtonBottomOffset above the
		// window's bottom edge.
		var x = guiWindow.width / 2f - settings.ButtonWidth / 2f;
		var y = guiWindow.height - settings.ButtonBottomOffset;
		
		guiOK.position = new Rect(x, y, settings.ButtonWidth, settings.ButtonHeight);
	}
}
