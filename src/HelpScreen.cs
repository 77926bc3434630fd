/*
 * Show puts a box with the control text at the centre of the widget manager's area and sets the
 * GUI's BlockInput. Update then closes it on a left click, Escape or Return, removing the box and
 * clearing BlockInput.
 */
using UnityEngine;

/// <summary>
/// The ship builder's help overlay: lists the controls and blocks the builder's input until a
/// click or a key closes it.
/// </summary>
public class HelpScreen
{
	private const string Text =
		"Ship builder\n\n" +
		"Click a module in the toolbox, then click a cell next to the ship to place it.\n" +
		"Drag a module to move it together with everything that hangs on it; hold Shift to move it alone.\n" +
		"Clone tool or Ctrl: copy instead of move.\n" +
		"Mouse wheel or the rotate keys: turn the held modules.\n" +
		"Drop modules outside the grid to remove them.\n" +
		"Right click a rocket or tool to bind its key.\n" +
		"Ctrl+Z / Ctrl+Y: undo / redo. Escape: leave the ship builder.\n\n" +
		"Click to close.";

	private ShipBuilderGui gui;
	private GarlavexBox box;
	private bool visible;

	public HelpScreen(ShipBuilderGui gui)
	{
		this.gui = gui;
	}

	public void Show()
	{
		// A repeated Show while the box is open does nothing, so no second box is added over the
		// first.
		if (visible)
		{
			return;
		}
		box = new GarlavexBox();
		box.content = new GUIContent(Text);
		// The box is centred at half size: on a 1024 by 768 area it sits at (256, 192) and is 512
		// by 384.
		box.position = new Rect(GarlavexWidgetManager.Width / 4, GarlavexWidgetManager.Height / 4,
			GarlavexWidgetManager.Width / 2, GarlavexWidgetManager.Height / 2);
		GarlavexWidgetManager.AddWidget(box);
		gui.BlockInput = true;
		visible = true;
	}

	public void Update()
	{
		if (visible && (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)))
		{
			GarlavexWidgetManager.RemoveWidget(box);
			gui.BlockInput = false;
			visible = false;
		}
	}
}
