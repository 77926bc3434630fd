/*
 * Snapshots Trigger_Physicalize_MultiTrigger's physics objects, trigger objects, force and mass
 * settings, collider list and old mass, plus each physics object's rigidbody isKinematic flag.
 * SaveMemento reads the flags from the rigidbodies and copies the arrays and the list into fresh
 * instances. LoadMemento assigns the saved arrays to the component, reapplies the kinematic flags,
 * and then installs a new collider list built from the saved one.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Trigger_Physicalize_MultiTrigger))]
[AddComponentMenu("Persistency/Memento/Trigger Physicalize Multi-Trigger")]
public class Trigger_Physicalize_MultiTriggerMemento : Memento
	{
		Trigger_Physicalize_MultiTrigger target;
	
	// data
	 GameObject PhysicsObject;
	 GameObject[] PhysicsObjects;
	 GameObject[] triggerObjects;
	 Vector3 setForce;
	float setMass;
	List<Collider> colliders;
	float oldMass;
	/// <summary>
	/// This is saved as false when the component has no PhysicsObject, and it is applied on load
	/// only when one is assigned.
	/// </summary>
	bool physicsObjectKinematic;
	/// <summary>
	/// Holds one flag per PhysicsObjects entry, in the same order. For example, three physics
	/// objects at save time give a three-element array, and the load loop reads
	/// physicsObjectsKinematic[i] for each index of the component's array.
	/// </summary>
	bool[] physicsObjectsKinematic;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_Physicalize_MultiTrigger)) as Trigger_Physicalize_MultiTrigger;
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.PhysicsObject = PhysicsObject;
		target.PhysicsObjects = PhysicsObjects;
		target.triggerObjects = triggerObjects;
		target.setForce = setForce;
		target.setMass = setMass;
		target.colliders.Clear();
		target.oldMass = oldMass;
		// An assigned PhysicsObject and every entry of PhysicsObjects need a rigidbody, or this throws.
		if(target.PhysicsObject != null)
			target.PhysicsObject.rigidbody.isKinematic = physicsObjectKinematic;
		for(int i = 0; i < target.PhysicsObjects.Length; ++i)
		{
			target.PhysicsObjects[i].rigidbody.isKinematic = physicsObjectsKinematic[i];
		}
		for(int i = 0; i < target.PhysicsObjects.Length; ++i)
		{
			target.PhysicsObjects[i] = PhysicsObjects[i];
		}
		for(int i = 0; i < target.triggerObjects.Length; ++i)
		{
			target.triggerObjects[i] = triggerObjects[i];
		}
		target.colliders = new List<Collider>(colliders.ToArray());
	}

	public override void SaveMemento() {
		PhysicsObject = target.PhysicsObject;
		PhysicsObjects = target.PhysicsObjects;
		triggerObjects = target.triggerObjects;
		setForce = target.setForce;
		setMass = target.setMass;
		oldMass = target.oldMass;
		physicsObjectKinematic = target.PhysicsObject != null && target.PhysicsObject.rigidbody.isKinematic;
		physicsObjectsKinematic = new bool[target.PhysicsObjects.Length];
		for(int i = 0; i < target.PhysicsObjects.Length; ++i)
		{
			physicsObjectsKinematic[i] = target.PhysicsObjects[i].rigidbody.isKinematic;
		}
		// Replaces the array reference taken above with a new array, so at save time the memento
		// holds an array separate from the component's.
		PhysicsObjects = new GameObject[target.PhysicsObjects.Length];
		for(int i = 0; i < target.PhysicsObjects.Length; ++i)
		{
			PhysicsObjects[i] = target.PhysicsObjects[i];
		}
		triggerObjects = new GameObject[target.triggerObjects.Length];
		for(int i = 0; i < target.triggerObjects.Length; ++i)
		{
			triggerObjects[i] = target.triggerObjects[i];
		}
		colliders = new List<Collider>(target.colliders.ToArray());
		base.SaveMemento();
	}
}
