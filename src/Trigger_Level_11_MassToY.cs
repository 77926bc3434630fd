using UnityEngine;
using System.Collections.Generic;

// Moves TargetObject from startPosition toward targetPosition by the mass of the bodies inside the
// trigger: as far as the fraction that mass makes of TargetObject's own mass, all the way once the
// mass inside is at least as large. A change of mass starts a new move from where the body is, at
// InterpolationSpeed, and after each start the next waits CoolDownTime seconds.
[AddComponentMenu("Triggers/Level 11 Mass To Y")]
public class Trigger_Level_11_MassToY : MonoBehaviour
{
	public Rigidbody TargetObject;
	public Vector3 targetPosition;
	public float InterpolationSpeed = 1;
	public float CoolDownTime = 1;

	internal List<GameObject> objectsInTrigger = new List<GameObject>();
	internal List<Collider> collidersInTrigger = new List<Collider>();
	internal Vector3 startPosition;
	// Goal of the running move, between startPosition and targetPosition.
	internal Vector3 currentPosition;
	// Where the body was when the running move started.
	internal Vector3 bodyPosition;
	internal float interpolater = 1;
	internal float mass = 0;
	internal float oldMass = 0;
	internal float coolDownTimer = 0;

	void Start()
	{
		startPosition = TargetObject.position;
		currentPosition = startPosition;
		bodyPosition = startPosition;
	}

	void OnTriggerEnter(Collider other)
	{
		Rigidbody body = other.attachedRigidbody;
		if(body == null || body == TargetObject)
			return;
		collidersInTrigger.Add(other);
		if(!objectsInTrigger.Contains(body.gameObject))
			objectsInTrigger.Add(body.gameObject);
	}

	void OnTriggerExit(Collider other)
	{
		if(!collidersInTrigger.Remove(other))
			return;
		// The body stays counted while another of its colliders is still inside.
		Rigidbody body = other.attachedRigidbody;
		foreach(Collider c in collidersInTrigger)
		{
			if(c != null && c.attachedRigidbody == body)
				return;
		}
		if(body != null)
			objectsInTrigger.Remove(body.gameObject);
	}

	void FixedUpdate()
	{
		mass = 0;
		foreach(GameObject o in objectsInTrigger)
		{
			if(o != null && o.rigidbody != null)
				mass += o.rigidbody.mass;
		}

		if(coolDownTimer > 0)
			coolDownTimer -= Time.fixedDeltaTime;

		if(mass != oldMass && coolDownTimer <= 0)
		{
			oldMass = mass;
			bodyPosition = TargetObject.position;
			currentPosition = Vector3.Lerp(startPosition, targetPosition, Mathf.Clamp01(mass / TargetObject.mass));
			interpolater = 0;
			coolDownTimer = CoolDownTime;
		}

		if(interpolater < 1)
		{
			interpolater = Mathf.Min(1, interpolater + InterpolationSpeed * Time.fixedDeltaTime);
			TargetObject.position = Vector3.Lerp(bodyPosition, currentPosition, interpolater);
		}
	}
}
