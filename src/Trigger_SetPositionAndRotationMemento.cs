/*
 * Saves Trigger_SetPositionAndRotation's trigger object, position, rotation, velocity and
 * deactivation settings, plus whether its ActivateObject is active. On load it restores those
 * fields, empties the component's collider list and sets the ActivateObject's active state back to
 * the saved value.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Memento/Trigger Set Position And Rotation Memento")]
[RequireComponent(typeof(Trigger_SetPositionAndRotation))]
public class Trigger_SetPositionAndRotationMemento : Memento
{
	Trigger_SetPositionAndRotation target;

	// data
	internal GameObject TriggerObject;
	
	internal Vector3 Position;
	internal Vector3 Rotation;
	
	internal bool keepVelocity;
	
	//Object to disable
	internal GameObject ActivateObject;
	internal bool DeactivateMe;
	/// <summary>
	/// This is updated only when ActivateObject is set at save time. Otherwise it keeps its
	/// previous value, which starts as false.
	/// </summary>
	bool activateObjectActive;
	
	internal List<Collider> colliders = new List<Collider>();
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_SetPositionAndRotation)) as Trigger_SetPositionAndRotation;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.TriggerObject = TriggerObject;
		
		target.Position = Position;
		target.Rotation = Rotation;
		
		target.keepVelocity = keepVelocity;
		
		target.ActivateObject = ActivateObject;
		target.DeactivateMe = DeactivateMe;
		// The component's colliders are cleared rather than refilled from this memento's colliders
		// list.
		target.colliders.Clear();
		
		if(target.ActivateObject != null)
		{
			target.ActivateObject.active = activateObjectActive;
		}
	}

	public override void SaveMemento() {
		TriggerObject = target.TriggerObject;
		
		Position = target.Position;
		Rotation = target.Rotation;
		
		keepVelocity = target.keepVelocity;
		
		ActivateObject = target.ActivateObject;
		DeactivateMe = target.DeactivateMe;
		if(target.ActivateObject != null)
		{
			activateObjectActive = target.ActivateObject.active;
		}
		base.SaveMemento();
	}
}
