/*
 * Mirrors Trigger_SetLightColor's trigger object, light, trigger flags and both colors into
 * private fields on save, and copies them back on load.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_SetLightColor))]
[AddComponentMenu("Persistency/Memento/Trigger Set Light Color Memento Memento")]
public class Trigger_SetLightColorMemento : Memento
{
	Trigger_SetLightColor target;
	
	// data
	GameObject triggerObject;
	Light targetLight;
	bool triggerByShip;
	bool activateOnEnter;
	bool deactvateOnExit;
	
	Color lightColor;
	
	/// <summary>
	/// Both colors are restored into the trigger only. This class never reads or sets the Light's
	/// color, so the light keeps whatever color it has at load time.
	/// </summary>
	Color originalColor;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_SetLightColor)) as Trigger_SetLightColor;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.triggerObject = triggerObject;
		target.targetLight = targetLight;
		target.triggerByShip = triggerByShip;
		target.activateOnEnter = activateOnEnter;
		target.deactvateOnExit = deactvateOnExit;
		target.lightColor = lightColor;
		target.originalColor = originalColor;
	}

	public override void SaveMemento() {
		triggerObject = target.triggerObject;
		targetLight = target.targetLight;
		triggerByShip = target.triggerByShip;
		activateOnEnter = target.activateOnEnter;
		deactvateOnExit = target.deactvateOnExit;
		lightColor = target.lightColor;
		originalColor = target.originalColor;
		base.SaveMemento();
	}
}
