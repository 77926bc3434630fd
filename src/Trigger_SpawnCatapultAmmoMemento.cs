/*
 * Holds copies of the Trigger_SpawnCatapultAmmo fields this class moves: the spawn and trigger
 * objects, trigger rotation, Precition, inMe flag, timer, delay, and the direction and dot-angle
 * values. SaveMemento reads them all from the component, and LoadMemento writes the same set back.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_SpawnCatapultAmmo))]
[AddComponentMenu("Persistency/Memento/Trigger Spawn Catapult Ammo Memento")]
public class Trigger_SpawnCatapultAmmoMemento : Memento
{
	Trigger_SpawnCatapultAmmo target;
	
	// data
	GameObject spawnObject;
	GameObject triggerObject;
	Vector3 triggerRotation;
	float Precition;
	bool inMe;
	float timer;
	float delay;
	/// <summary>
	/// initialDirection, maxDirection and initialDotAngle are restored as stored rather than
	/// computed again, so the component gets back the exact values it had at save time.
	/// </summary>
	private Vector3 initialDirection;
	private Vector3 maxDirection;
	private float initialDotAngle;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_SpawnCatapultAmmo)) as Trigger_SpawnCatapultAmmo;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.spawnObject = spawnObject;
		target.triggerObject = triggerObject;
		target.triggerRotation = triggerRotation;
		target.Precition = Precition;
		target.inMe = inMe;
		target.timer = timer;
		target.delay = delay;
		target.initialDirection = initialDirection;
		target.maxDirection = maxDirection;
		target.initialDotAngle = initialDotAngle;
	}

	public override void SaveMemento() {
		spawnObject = target.spawnObject;
		triggerObject = target.triggerObject;
		triggerRotation = target.triggerRotation;
		Precition = target.Precition;
		inMe = target.inMe;
		timer = target.timer;
		delay = target.delay;
		initialDirection = target.initialDirection;
		maxDirection = target.maxDirection;
		initialDotAngle = target.initialDotAngle;
		base.SaveMemento();
	}
}
