/*
 * Restores Trigger_IgnoreCollisionWithShip's ignored object, update flag and collider list,
 * wrapping the assignments in the component's Release and Connect calls.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Trigger Ignore Collision With Ship Memento")]
[RequireComponent(typeof(Trigger_IgnoreCollisionWithShip))]
public class Trigger_IgnoreCollisionWithShipMemento : Memento
{
	Trigger_IgnoreCollisionWithShip target;
	
	//Data
	GameObject IgnoreObject;
	bool UpdateIgnoreList;
	/// <summary>
	/// This stays null until the first SaveMemento, and LoadMemento's ToArray call on it throws if
	/// no save has happened.
	/// </summary>
	List<Collider> colliders;
	
	
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_IgnoreCollisionWithShip)) as Trigger_IgnoreCollisionWithShip;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		// Release sees the fields as they were before the load, and Connect sees the restored
		// values; reordering these lines changes which values each call works on.
		target.Release();
		target.IgnoreObject = IgnoreObject;
		target.UpdateIgnoreList = UpdateIgnoreList;
		target.colliders = new List<Collider>(colliders.ToArray());
		
		target.Connect();
	}
	
	public override void SaveMemento() {
		IgnoreObject = target.IgnoreObject;
		UpdateIgnoreList = target.UpdateIgnoreList;
		colliders = new List<Collider>(target.colliders.ToArray());
		base.SaveMemento();
	}
}
