/*
 * Saves Trigger_SpawnCannonAmmo's spawn object, inMe flag, timer and delay and writes them back on
 * load.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Trigger Spawn Cannon Ammo Memento")]
[RequireComponent(typeof(Trigger_SpawnCannonAmmo))]
public class Trigger_SpawnCannonAmmoMemento : Memento
{
	Trigger_SpawnCannonAmmo target;
	
	// data
	GameObject spawnObject;
	bool inMe;
	/// <summary>
	/// This is a plain float copy, so a timer saved mid-count resumes from that number after
	/// LoadMemento.
	/// </summary>
	float timer;
	float delay;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_SpawnCannonAmmo)) as Trigger_SpawnCannonAmmo;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.spawnObject = spawnObject;
		target.inMe = inMe;
		target.timer = timer;
		target.delay = delay;
	}

	public override void SaveMemento() {
		spawnObject = target.spawnObject;
		inMe = target.inMe;
		timer = target.timer;
		delay = target.delay;
		base.SaveMemento();
	}
}
