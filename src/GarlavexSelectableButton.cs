/// <summary>
/// Button carrying a selection effect: SelectionVisible forwards to the effect's Visible, and each
/// GUI update moves the effect to the button's global position.
/// </summary>
public class GarlavexSelectableButton : GarlavexButton
{
	public ISelectionEffect SelectionEffect;

	public GarlavexSelectableButton(ISelectionEffect selectionEffect)
	{
		this.SelectionEffect = selectionEffect;
	}

	public bool SelectionVisible
	{
		get
		{
			return this.SelectionEffect.Visible;
		}
		set
		{
			this.SelectionEffect.Visible = value;
		}
	}

	public override void UpdateGUI()
	{
		base.UpdateGUI();
		this.SelectionEffect.SetPosition(GarlavexWidgetManager.TranslateToGlobal(this.position));
	}
}
