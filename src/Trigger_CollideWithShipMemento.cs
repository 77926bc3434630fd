/*
 * Records which collider Trigger_CollideWithShip ignores, along with its collider list. On load
 * they are restored between the component's Release and Connect calls.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Persistency/Memento/Trigger Collide With Ship Memento")]
[RequireComponent(typeof(Trigger_CollideWithShip))]
public class Trigger_CollideWithShipMemento : Memento
{
	Trigger_CollideWithShip target;
	
	//Data
	Collider IgnoreObject;
	/// <summary>
	/// This starts as an empty list, so a load before any save gives the target an empty list
	/// instead of throwing.
	/// </summary>
	List<Collider> colliders = new List<Collider>();
	
	
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_CollideWithShip)) as Trigger_CollideWithShip;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.Release();
		target.IgnoreObject = IgnoreObject;

		target.colliders = new List<Collider>(colliders.ToArray());
		
		target.Connect();
	}
	
	public override void SaveMemento() {
		IgnoreObject = target.IgnoreObject;
		colliders = new List<Collider>(target.colliders.ToArray());
		base.SaveMemento();
	}
}
