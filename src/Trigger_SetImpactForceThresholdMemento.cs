/*
 * Saves and restores the three fields of Trigger_SetImpactForceThreshold: the Breakable it
 * targets, the threshold it sets and the object that triggers it.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_SetImpactForceThreshold))]
[AddComponentMenu("Persistency/Memento/Trigger Set Impact Force Threshold Memento")]
public class Trigger_SetImpactForceThresholdMemento : Memento
{
	Trigger_SetImpactForceThreshold target;

	// data
	Breakable TargetObject;
	int NewImpactForceThreshold;
	GameObject TriggerObject;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_SetImpactForceThreshold)) as Trigger_SetImpactForceThreshold;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		// Only the trigger's settings are restored here; the Breakable's own threshold is never
		// read or written by this class.
		target.TargetObject = TargetObject;
		target.NewImpactForceThreshold = NewImpactForceThreshold;
		target.TriggerObject = TriggerObject;
	}

	public override void SaveMemento() {
		TargetObject = target.TargetObject;
		NewImpactForceThreshold = target.NewImpactForceThreshold;
		TriggerObject = target.TriggerObject;
		base.SaveMemento();
	}
}
