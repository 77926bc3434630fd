using UnityEngine;

//--------------------------------------------------------------------
// Eventrecevier that locks the object it's attached to by making it 
// kinematic (non-affected by physic) on start, and unlocks it when 
// a trigger is encountered.
//
// This can for instance be used to make sure object doesn't move 
// before a sensor has activate the object unlocking.
//--------------------------------------------------------------------
[AddComponentMenu("Temp/MovementLocker")]
[RequireComponent(typeof(Rigidbody))]
public class _MovementLocker : _EventReceiver
{
	/// <summary>
	/// Read in Awake, so changing it after the object wakes has no effect.
	/// </summary>
	public bool LockOnStart = true;

	//--------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		if (LockOnStart)
		{
			// A kinematic body ignores forces and gravity, which holds it still until OnTrigger
			// runs.
			rigidbody.isKinematic = true;
		}
	}

	//--------------------------------------------------------------------
	// Called by the emitter to trigger an event
	//--------------------------------------------------------------------
	public override void OnTrigger()
	{
		base.OnTrigger();

		rigidbody.isKinematic = false;
		// WakeUp makes a body that went to sleep while kinematic start responding to physics
		// straight away.
		rigidbody.WakeUp();
	}
}
