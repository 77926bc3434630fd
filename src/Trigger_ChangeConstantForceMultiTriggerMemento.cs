/*
 * Saves and restores the sibling Trigger_ChangeConstantForceMultiTrigger's force vector, its
 * collider and start-force lists, and the contents of its trigger and target object arrays. Lists
 * are copied into fresh List instances in both directions, so an Add or Remove on one side never
 * changes the other. Arrays are copied element by element, and on load they are written into the
 * target's existing arrays instead of replacing them.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Trigger_ChangeConstantForceMultiTrigger))]
[AddComponentMenu("Persistency/Memento/Trigger Change Constant Force Multi-Trigger Memento")]
public class Trigger_ChangeConstantForceMultiTriggerMemento : Memento
{
	Trigger_ChangeConstantForceMultiTrigger target;
	
	// data
	GameObject[] TriggerObjects;
	GameObject[] TargetObjects;
	Vector3 NewForce;
	List<Collider> colliders;
	List<Vector3> startForce;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_ChangeConstantForceMultiTrigger)) as Trigger_ChangeConstantForceMultiTrigger;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.NewForce = NewForce;
		target.colliders = new List<Collider>(colliders.ToArray());
		target.startForce = new List<Vector3>(startForce.ToArray());
		
		// These loops run to the target's current array lengths, so each saved array must be at
		// least that long. If a target array has grown since the save, the indexing on the
		// right-hand side throws.
		for(int i = 0; i < target.TriggerObjects.Length; ++i)
		{
			target.TriggerObjects[i] = TriggerObjects[i];
		}
		for(int i = 0; i < target.TargetObjects.Length; ++i)
		{
			target.TargetObjects[i] = TargetObjects[i];
		}
	}

	public override void SaveMemento() {
		NewForce = target.NewForce;
		colliders = new List<Collider>(target.colliders.ToArray());
		startForce = new List<Vector3>(target.startForce.ToArray());
		
		TriggerObjects = new GameObject[target.TriggerObjects.Length];
		for(int i = 0; i < target.TriggerObjects.Length; ++i)
		{
			TriggerObjects[i] = target.TriggerObjects[i];
		}
		TargetObjects = new GameObject[target.TargetObjects.Length];
		for(int i = 0; i < target.TargetObjects.Length; ++i)
		{
			TargetObjects[i] = target.TargetObjects[i];
		}
		base.SaveMemento();
	}
}
