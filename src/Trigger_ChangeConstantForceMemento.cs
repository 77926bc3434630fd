/*
 * Snapshots the sibling Trigger_ChangeConstantForce component's fields into private copies on
 * SaveMemento and writes them back on LoadMemento. This lets the trigger's timer and stored old
 * force resume from the saved point. Awake caches the component that RequireComponent places on
 * the same object.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Trigger Change Constant Force Memento")]
[RequireComponent(typeof(Trigger_ChangeConstantForce))]
public class Trigger_ChangeConstantForceMemento : Memento
{
	Trigger_ChangeConstantForce target;
	
	// data
	GameObject TriggerObject;
	GameObject AffectedObject;
	Vector3 ChangeToForce;
	float ExitDelay;
	Vector3 oldForce;
	float timer;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_ChangeConstantForce)) as Trigger_ChangeConstantForce;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	/// <summary>
	/// The base load runs first, then each saved field overwrites the target's. Before any
	/// SaveMemento these fields hold defaults (null or zero), and a load pushes those defaults into
	/// the target.
	/// </summary>
	public override void LoadMemento() {
		base.LoadMemento();
		target.TriggerObject = TriggerObject;
		target.AffectedObject = AffectedObject;
		target.ChangeToForce = ChangeToForce;
		target.ExitDelay = ExitDelay;
		target.oldForce = oldForce;
		target.timer = timer;
	}

	public override void SaveMemento() {
		TriggerObject = target.TriggerObject;
		AffectedObject = target.AffectedObject;
		ChangeToForce = target.ChangeToForce;
		ExitDelay = target.ExitDelay;
		oldForce = target.oldForce;
		timer = target.timer;
		base.SaveMemento();
	}
}
