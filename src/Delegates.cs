/*
 * Declares the callback signatures for widget events (position changes, toolbar selection,
 * buttons, toggles, scrolling) and for ship editing events that pass rotated modules, a selected
 * module name or a loaded blueprint.
 */
using UnityEngine;
using System.Collections.Generic;
using System;




	
	public delegate void Action();

    public delegate void PropertyChangeEvent<T>(IGarlavexWidget sender, T property);

    public delegate void ToolbarEvent(GarlavexToolbar sender, int selected);
	
	public delegate void ButtonEvent(IGarlavexWidget sender);
	
    public delegate void ToggleEvent(IGarlavexWidget sender, bool value);	

	public delegate void ScrollviewEvent(GarlavexScrollview sender, Vector2 scrollPosition);

public delegate void ModulesRotated(List<ShipModuleSB> modules);
	
public delegate void ModuleSelected(string moduleName);

public delegate void ShipLoaded(ShipBlueprint loadedShipBlueprint);
