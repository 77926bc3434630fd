/*
 * Mirrors the sibling Trigger_ChangeConstantForceShipMass component: its settings, its ship
 * collider list, its old force and its timer. SaveMemento copies them out and LoadMemento copies
 * them back in.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Memento/Trigger Change Constant Force Ship Mass Memento")]
[RequireComponent(typeof(Trigger_ChangeConstantForceShipMass))]
public class Trigger_ChangeConstantForceShipMassMemento : Memento
{
	Trigger_ChangeConstantForceShipMass target;
	
	// data
	GameObject TargetObject;
	Vector3 NewForce;
	float ExitDelay;
	/// <summary>
	/// These initializers (1 for TriggerMass, -1 for timer) hold only until the first SaveMemento
	/// overwrites them.
	/// </summary>
	float TriggerMass = 1f;
	List<Collider> shipColliders;
	Vector3 oldForce;
	float timer = -1f;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_ChangeConstantForceShipMass)) as Trigger_ChangeConstantForceShipMass;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.TargetObject = TargetObject;
		target.NewForce = NewForce;
		target.ExitDelay = ExitDelay;
		target.TriggerMass = TriggerMass;
		// A fresh list on each load keeps the memento's copy intact when the trigger edits its own
		// list. A load before any save throws here, because shipColliders is still null.
		target.shipColliders = new List<Collider>(shipColliders.ToArray());
		target.oldForce = oldForce;
		target.timer = timer;
	}

	public override void SaveMemento() {
		TargetObject = target.TargetObject;
		NewForce = target.NewForce;
		ExitDelay = target.ExitDelay;
		TriggerMass = target.TriggerMass;
		shipColliders = new List<Collider>(target.shipColliders.ToArray());
		oldForce = target.oldForce;
		timer = target.timer;
		base.SaveMemento();
	}
}
