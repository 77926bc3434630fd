/*
 * Saves Trigger_Physicalize's physics object, force, trigger settings and hasTriggered flag. On
 * load it restores them between the component's Release and Connect calls.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Trigger Physicaliz Memento")]
[RequireComponent(typeof(Trigger_Physicalize))]
public class Trigger_PhysicalizeMemento : Memento
{
	Trigger_Physicalize target;
	
	// data
	 GameObject PhysicsObject;
	 Vector3 setForce;
	 bool triggerByShip;
	 GameObject triggerObject;
	 bool triggerOnlyOnce;
	 /// <summary>
	 /// Starts as false, which is the value a load before any save pushes into the target.
	 /// </summary>
	 bool hasTriggered = false;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_Physicalize)) as Trigger_Physicalize;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		// Fields change only between Release and Connect, so Connect works with the restored
		// values rather than the ones present before the load.
		target.Release();
		target.PhysicsObject = PhysicsObject;
		target.setForce = setForce;
		target.triggerByShip = triggerByShip;
		target.triggerObject = triggerObject;
		target.triggerOnlyOnce = triggerOnlyOnce;
		target.hasTriggered = hasTriggered;
		
		target.Connect();
	}

	public override void SaveMemento() {
		hasTriggered = target.hasTriggered;
		PhysicsObject = target.PhysicsObject;
		setForce = target.setForce;
		triggerByShip = target.triggerByShip;
		triggerObject = target.triggerObject;
		triggerOnlyOnce = target.triggerOnlyOnce;
		hasTriggered = target.hasTriggered;
		base.SaveMemento();
	}
}
