/*
 * Saves Trigger_SpawnObject's trigger object, spawn object and offset, and copies them back on
 * load. Objects it has already spawned are not tracked or removed.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Trigger Spawn Object Memento")]
[RequireComponent(typeof(Trigger_SpawnObject))]
public class Trigger_SpawnObjectMemento : Memento
{
	Trigger_SpawnObject target;

	// data
	GameObject Trigger;
	GameObject Spawn;
	Vector3 Offset;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_SpawnObject)) as Trigger_SpawnObject;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		// Only references are assigned here; nothing is instantiated during a load.
		target.Trigger = Trigger;
		target.Spawn = Spawn;
		target.Offset = Offset;
	}

	public override void SaveMemento() {
		Trigger = target.Trigger;
		Spawn = target.Spawn;
		Offset = target.Offset;
		base.SaveMemento();
	}
}
