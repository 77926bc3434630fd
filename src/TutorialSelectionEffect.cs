/*
 * Animated highlight drawn beside a widget. Settings for all three selection types load into a
 * static array indexed by the enum. Each instance clones its type's animation, so instances
 * animate independently. While the effect is visible, Update advances the animation and reloads
 * the settings, UpdateGUI draws the current frame with an empty style, and SetPosition places it
 * at a per-type offset from a button.
 */
using UnityEngine;

public class TutorialSelectionEffect : BaseWidget, ISelectionEffect
{
	public enum SelectionType
	{
		GUIModule,
		NextButton,
		ExitButton
	}

	private static GUIData_TutorialSelection[] settings;

	private static GUIStyle transparentStyle;

	private GUIAnimation animation;

	private bool visible;

	private TutorialSelectionEffect.SelectionType type;

	public GUIAnimation Animation
	{
		get
		{
			return this.animation;
		}
	}

	public TutorialSelectionEffect(TutorialSelectionEffect.SelectionType type)
	{
		if (TutorialSelectionEffect.settings == null)
		{
			// The settings and the shared empty style are created only by the first instance.
			this.LoadSettings();
			TutorialSelectionEffect.transparentStyle = new GUIStyle();
		}
		this.type = type;
		this.animation = TutorialSelectionEffect.settings[(int)type].Animation.Clone();
		this.width = this.animation.Width;
		this.height = this.animation.Height;
		this.visible = false;
	}

	public override void Update()
	{
		if (this.visible)
		{
			this.animation.Update();
			this.LoadSettings();
		}
	}

	public override void UpdateGUI()
	{
		if (this.visible)
		{
			GUI.Label(this.position, this.animation.CurrentFrame, TutorialSelectionEffect.transparentStyle);
		}
	}

	public bool Visible
	{
		get
		{
			return this.visible;
		}
		set
		{
			this.visible = value;
		}
	}

	public void SetPosition(Rect position)
	{
		// E.g. a button at (100,50) with offset (-5,-5) puts the effect at (95,45).
		this.x = position.x + TutorialSelectionEffect.settings[(int)this.type].OffsetFromButton.x;
		this.y = position.y + TutorialSelectionEffect.settings[(int)this.type].OffsetFromButton.y;
	}

	private void LoadSettings()
	{
		// The array order must match SelectionType: GUIModule, NextButton, ExitButton.
		TutorialSelectionEffect.settings = new GUIData_TutorialSelection[3];
		TutorialSelectionEffect.settings[0] = (Resources.Load("Data/Tutorial/GUIModuleSelectionData", typeof(GUIData_TutorialSelection)) as GUIData_TutorialSelection);
		TutorialSelectionEffect.settings[1] = (Resources.Load("Data/Tutorial/NextButtonSelectionData", typeof(GUIData_TutorialSelection)) as GUIData_TutorialSelection);
		TutorialSelectionEffect.settings[2] = (Resources.Load("Data/Tutorial/ExitButtonSelectionData", typeof(GUIData_TutorialSelection)) as GUIData_TutorialSelection);
	}
}
