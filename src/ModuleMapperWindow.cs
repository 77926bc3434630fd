using UnityEngine;

/// <summary>
/// Asks for the key of a rocket or tool module: the next valid key pressed is stored in the module's
/// blueprint (Escape leaves a module's old key as it was), the change is recorded by the controller and the caller
/// is called back.
/// </summary>
public class ModuleMapperWindow
{
	private static ModuleMapperData data;

	private ShipBuilderController controller;
	private ShipBuilderGrid grid;
	private ShipModuleSB module;
	private Action done;
	private GarlavexBox window;
	private KeyCode[] validKeys;

	public ModuleMapperWindow(ShipBuilderController controller, ShipBuilderGrid grid)
	{
		this.controller = controller;
		this.grid = grid;
		if (data == null)
		{
			data = Resources.Load("Data/ShipBuilder/ModuleMapperData", typeof(ModuleMapperData)) as ModuleMapperData;
		}

		var keys = new System.Collections.Generic.List<KeyCode>();
		for (var key = KeyCode.A; key <= KeyCode.Z; key++) keys.Add(key);
		for (var key = KeyCode.Alpha0; key <= KeyCode.Alpha9; key++) keys.Add(key);
		for (var key = KeyCode.Keypad0; key <= KeyCode.Keypad9; key++) keys.Add(key);
		keys.AddRange(new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Space });
		validKeys = keys.ToArray();
	}

	public void ChangeModuleMapping(ShipModuleSB module, Action done)
	{
		HideWindow();
		this.module = module;
		this.done = done;
		bool isTool = module.Blueprint.GetShipPartType() == ShipPart.Tool && !module.Blueprint.Name.Contains("Rocket");
		window = new GarlavexBox();
		window.content = new GUIContent(isTool ? data.MappingToolText : data.MappingRocketText);
		window.position = new Rect((GarlavexWidgetManager.Width - data.WindowSize.Width) / 2,
			(GarlavexWidgetManager.Height - data.WindowSize.Height) / 2, data.WindowSize.Width, data.WindowSize.Height);
		if (data.Skin != null)
		{
			window.style = data.Skin.GetStyle(data.WindowStyle);
		}
		GarlavexWidgetManager.AddWidget(window);
	}

	public void Update()
	{
		if (module == null)
		{
			// The module was destroyed (the tutorial undoes a wrong drop): the window closes and gives the input back.
			if (window != null)
			{
				Finish();
			}
			return;
		}

		var binding = KeyBinding.None;
		// A module without a key yet must get one: Escape only keeps an old key.
		if (Input.GetKeyDown(KeyCode.Escape) && !string.IsNullOrEmpty(module.Blueprint.OldKeyBinding))
		{
			Finish();
		}
		else if (KeyBinding.FromCurrentKey(ref binding, validKeys, new string[0]))
		{
			module.Blueprint.KeyBinding = binding;
			module.Blueprint.OldKeyBinding = KeyName(binding.KeyCode);
			controller.ModuleChanged();
			Finish();
		}
	}

	public void HideWindow()
	{
		if (window != null)
		{
			GarlavexWidgetManager.RemoveWidget(window);
			window = null;
		}
		module = null;
	}

	private void Finish()
	{
		var callback = done;
		HideWindow();
		done = null;
		callback();
	}

	/// <summary>
	/// The name Input.GetKey(string) knows the key by: "a", "1", "[1]", "up", "space".
	/// </summary>
	private static string KeyName(KeyCode key)
	{
		if (key >= KeyCode.A && key <= KeyCode.Z) return key.ToString().ToLowerInvariant();
		if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((int)(key - KeyCode.Alpha0)).ToString();
		if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) return "[" + (int)(key - KeyCode.Keypad0) + "]";
		if (key == KeyCode.UpArrow) return "up";
		if (key == KeyCode.DownArrow) return "down";
		if (key == KeyCode.LeftArrow) return "left";
		if (key == KeyCode.RightArrow) return "right";
		return "space";
	}
}
