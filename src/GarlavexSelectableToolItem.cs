/// <summary>
/// Tool item for a ship-builder module with a selection effect: SelectionVisible forwards to the
/// effect, and each GUI update moves the effect to the item's global position.
/// </summary>
public class GarlavexSelectableToolItem : GarlavexToolItem
{
	private ISelectionEffect selectionEffect;

	public GarlavexSelectableToolItem(ShipBuilderModuleTracker.Module module, ISelectionEffect selectionEffect) : base(module)
	{
		this.selectionEffect = selectionEffect;
	}

	public bool SelectionVisible
	{
		get
		{
			return this.selectionEffect.Visible;
		}
		set
		{
			this.selectionEffect.Visible = value;
		}
	}

	public override void UpdateGUI()
	{
		base.UpdateGUI();
		this.selectionEffect.SetPosition(GarlavexWidgetManager.TranslateToGlobal(this.position));
	}
}
