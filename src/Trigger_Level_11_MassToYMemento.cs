/*
 * Captures the runtime state of the sibling Trigger_Level_11_MassToY: its rigidbody and tuning
 * values, the lists of objects and colliders inside the trigger, four positions, the mass pair,
 * the interpolater and the cooldown timer. SaveMemento reads each value from the target, and
 * LoadMemento writes them back after the base load. The target exposes TargetObject,
 * InterpolationSpeed and CoolDownTime under capitalized names, while this class stores them in
 * lowerCamel fields.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Memento/Trigger Level 11 Mass To Y Memento")]
[RequireComponent(typeof(Trigger_Level_11_MassToY))]
public class Trigger_Level_11_MassToYMemento : Memento
{
	Trigger_Level_11_MassToY target;
	
	// data
Rigidbody targetObject;
 float interpolationSpeed;

 float coolDownTime;

 List<GameObject> objectsInTrigger;
 List<Collider> collidersInTrigger;

 Vector3 startPosition;
 Vector3 currentPosition;
 Vector3 targetPosition;

 Vector3 bodyPosition;

 float interpolater = 1;
 float mass = 0;
 float oldMass = 0;

 float coolDownTimer = 0;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_Level_11_MassToY)) as Trigger_Level_11_MassToY;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.TargetObject = targetObject;
		target.InterpolationSpeed = interpolationSpeed;
		target.CoolDownTime = coolDownTime;
		// Both trigger lists are rebuilt as new List instances, so the trigger and the memento
		// never share one list object. The GameObjects and Colliders inside are still shared
		// references.
		target.objectsInTrigger = new List<GameObject>(objectsInTrigger.ToArray());
		target.collidersInTrigger = new List<Collider>(collidersInTrigger.ToArray());
		target.startPosition = startPosition;
		target.currentPosition = currentPosition;
		target.targetPosition = targetPosition;
		target.bodyPosition = bodyPosition;
		target.mass = mass;
		target.oldMass = oldMass;
		target.interpolater = interpolater;
		target.coolDownTimer = coolDownTimer;
	}

	public override void SaveMemento() {
		targetObject = target.TargetObject;
		interpolationSpeed = target.InterpolationSpeed;
		coolDownTime = target.CoolDownTime;
		objectsInTrigger = new List<GameObject>(target.objectsInTrigger.ToArray());
		collidersInTrigger = new List<Collider>(target.collidersInTrigger.ToArray());
		startPosition = target.startPosition;
		currentPosition = target.currentPosition;
		targetPosition = target.targetPosition;
		bodyPosition = target.bodyPosition;
		mass = target.mass;
		oldMass = target.oldMass;
		interpolater = target.interpolater;
		coolDownTimer = target.coolDownTimer;
		base.SaveMemento();
	}
}
