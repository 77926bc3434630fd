/*
 * Tutorial dialog with message text, a Next button carrying a selection highlight, and a Skip
 * button. Show replaces any current dialog and adds the group and highlight to
 * GarlavexWidgetManager. Pressing either button, or Enter, Return or Space for Next, hides the
 * dialog and raises OnNextPressed or OnSkippedPressed. Update must be called every frame: it
 * reapplies styles and layout and checks the keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMessage
{
	/// <summary>
	/// Loaded from Resources by the first constructor and shared by every instance.
	/// </summary>
	private static GUIData_TutorialMessage settings;

	private GarlavexGroup guiDialogGroup;

	private GarlavexBox guiWindow;

	private GarlavexLabel guiText;

	private GarlavexSelectableButton guiNext;

	private GarlavexButton guiSkip;

	private TutorialSelectionEffect guiNextSelectionEffect;

	private ITutorialScript.WindowPositions windowPosition;

	private bool active;

	private bool waitOneframeForInput;

	public event Action OnSkippedPressed;

	public event Action OnNextPressed;

	public bool Active
	{
		get
		{
			return this.active;
		}
	}

	public bool NextEnabled
	{
		get
		{
			return this.guiNext.buttonEnabled;
		}
		set
		{
			this.guiNext.buttonEnabled = value;
		}
	}

	public bool SkipEnabled
	{
		get
		{
			return this.guiSkip.buttonEnabled;
		}
		set
		{
			this.guiSkip.buttonEnabled = value;
		}
	}

	public Rect Position
	{
		get
		{
			return this.guiDialogGroup.position;
		}
		set
		{
			this.guiDialogGroup.position = value;
		}
	}

	public TutorialMessage()
	{
		if (TutorialMessage.settings == null)
		{
			TutorialMessage.settings = (Resources.Load("Data/Tutorial/MessageData", typeof(GUIData_TutorialMessage)) as GUIData_TutorialMessage);
		}
		// CreateGUI must run first because UpdateGUISettings assigns styles and positions to the
		// widgets it creates.
		this.CreateGUI();
		this.UpdateGUISettings();
		this.active = false;
		this.NextEnabled = true;
		this.SkipEnabled = true;
	}

	public void Show(ITutorialScript.WindowPositions position, string message)
	{
		this.Show(position, message, true, true);
	}

	public void Show(ITutorialScript.WindowPositions position, string message, bool nextEnabled)
	{
		this.Show(position, message, nextEnabled, true);
	}

	public void Show(ITutorialScript.WindowPositions position, string message, bool nextEnabled, bool skipEnabled)
	{
		// Calling Hide first removes any widgets already registered before they are added again
		// below.
		this.Hide();
		this.NextEnabled = nextEnabled;
		this.SkipEnabled = skipEnabled;
		this.windowPosition = position;
		if (nextEnabled)
		{
			this.guiNext.SelectionVisible = true;
		}
		else
		{
			this.guiNext.SelectionVisible = false;
		}
		this.active = true;
		// Key input is ignored on the first Update after Show, so a key press in that frame does
		// not immediately advance the new message.
		this.waitOneframeForInput = true;
		this.guiText.content = new GUIContent(message);
		GarlavexWidgetManager.AddWidget(this.guiDialogGroup);
		GarlavexWidgetManager.AddWidget(this.guiNextSelectionEffect);
	}

	public void Hide()
	{
		GarlavexWidgetManager.RemoveWidget(this.guiNextSelectionEffect);
		GarlavexWidgetManager.RemoveWidget(this.guiDialogGroup);
		this.active = false;
	}

	public void Update()
	{
		if (this.active)
		{
			this.UpdateGUISettings();
			// Keys act only while Next is enabled, matching the button.
			if (!this.waitOneframeForInput && this.NextEnabled && (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)))
			{
				this.NextPressed(null);
			}
			this.waitOneframeForInput = false;
		}
	}

	private void CreateGUI()
	{
		this.guiDialogGroup = new GarlavexGroup();
		this.guiWindow = new GarlavexBox();
		this.guiText = new GarlavexLabel();
		this.guiNextSelectionEffect = new TutorialSelectionEffect(TutorialSelectionEffect.SelectionType.NextButton);
		this.guiNext = new GarlavexSelectableButton(this.guiNextSelectionEffect);
		this.guiSkip = new GarlavexButton();
		this.guiWindow.content = GUIContent.none;
		this.guiText.content = GUIContent.none;
		this.guiNext.Pressed += this.NextPressed;
		this.guiSkip.Pressed += this.SkipPressed;
		this.guiDialogGroup.Add(this.guiWindow);
		this.guiDialogGroup.Add(this.guiText);
		this.guiDialogGroup.Add(this.guiNext);
		this.guiDialogGroup.Add(this.guiSkip);
	}

	private void UpdateGUISettings()
	{
		this.guiWindow.style = TutorialMessage.settings.SkinToUse.FindStyle("BoxWindow");
		this.guiText.style = TutorialMessage.settings.SkinToUse.FindStyle("label");
		this.guiNext.enabledStyle = TutorialMessage.settings.SkinToUse.FindStyle("TutorialNextButton");
		this.guiSkip.enabledStyle = TutorialMessage.settings.SkinToUse.FindStyle("TutorialSkipButton");
		this.guiNext.disabledStyle = new GUIStyle();
		this.guiSkip.disabledStyle = this.guiNext.disabledStyle;
		// When a window position is set, the dialog takes its position from it on every update.
		if (this.windowPosition != null)
		{
			this.Position = this.windowPosition.Position;
		}
		this.guiWindow.position = new Rect(0f, 0f, this.guiDialogGroup.width, this.guiDialogGroup.height);
		// The inner area is the group minus the window padding. E.g. a 400×200 group with 10 px
		// padding per side gives a 380×180 area starting at (10,10); an 80×30 Next button then
		// lands at (310,160) in the bottom right, and Skip sits at the bottom left.
		int innerWidth = (int)this.guiDialogGroup.width - this.guiWindow.style.padding.horizontal;
		int innerHeight = (int)this.guiDialogGroup.height - this.guiWindow.style.padding.vertical;
		this.guiText.position = new Rect(this.guiWindow.style.padding.left, this.guiWindow.style.padding.top, innerWidth, innerHeight);
		this.guiSkip.position = new Rect(this.guiText.x, this.guiText.y + innerHeight - TutorialMessage.settings.SkipButtonHeight, TutorialMessage.settings.SkipButtonWidth, TutorialMessage.settings.SkipButtonHeight);
		this.guiNext.position = new Rect(this.guiText.x + innerWidth - TutorialMessage.settings.NextButtonWidth, this.guiText.y + innerHeight - TutorialMessage.settings.NextButtonHeight, TutorialMessage.settings.NextButtonWidth, TutorialMessage.settings.NextButtonHeight);
		// The prefix marks these as tooltips that TimedTooltip will show.
		this.guiNext.content.tooltip = string.Format("{0}Next Step", TimedTooltip.TooltipPrefix);
		this.guiSkip.content.tooltip = string.Format("{0}Skip Tutorial", TimedTooltip.TooltipPrefix);
	}

	private Rect Scale(Rect scale, Rect sourceRect)
	{
		return new Rect(sourceRect.x * scale.x, sourceRect.y * scale.y, sourceRect.width * scale.width, sourceRect.height * scale.height);
	}

	private void NextPressed(IGarlavexWidget sender)
	{
		// Hides before raising the event, so a handler that calls Show gets a fresh dialog.
		this.Hide();
		if (this.OnNextPressed != null)
		{
			this.OnNextPressed();
		}
	}

	private void SkipPressed(IGarlavexWidget sender)
	{
		this.Hide();
		if (this.OnSkippedPressed != null)
		{
			this.OnSkippedPressed();
		}
	}
}
