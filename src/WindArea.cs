using UnityEngine;
using System.Collections.Generic;

// A wind zone on a trigger collider: every fixed step it pushes the bodies inside it with strength
// (world space, or the area's own axes), except bodies that a blocker inside the area shelters from
// the wind. Blockers are the colliders inside without a moving body.
[AddComponentMenu("Physics/Wind Area")]
public class WindArea : MonoBehaviour
{
	public Vector3 strength;
	public bool useWorldSpace = true;
	// Also blows the particles of the area's own emitter.
	public bool updateParticles;
	internal List<Collider> blockers = new List<Collider>();
	internal List<Collider> colliders = new List<Collider>();

	Vector3 Wind
	{
		get { return useWorldSpace ? strength : transform.TransformDirection(strength); }
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.attachedRigidbody == null || other.attachedRigidbody.isKinematic)
		{
			if(!blockers.Contains(other))
				blockers.Add(other);
		}
		else if(!colliders.Contains(other))
			colliders.Add(other);
	}

	void OnTriggerExit(Collider other)
	{
		blockers.Remove(other);
		colliders.Remove(other);
	}

	// Trigger exits are not sent while the area is off, so the bodies are entered again when it is
	// switched back on.
	void OnDisable()
	{
		colliders.Clear();
	}

	void FixedUpdate()
	{
		Vector3 wind = Wind;
		if(wind == Vector3.zero)
			return;
		List<Rigidbody> pushed = new List<Rigidbody>();
		foreach(Collider c in colliders)
		{
			if(c == null)
				continue;
			Rigidbody body = c.attachedRigidbody;
			if(body == null || pushed.Contains(body) || Sheltered(body.position, wind))
				continue;
			pushed.Add(body);
			body.AddForce(wind);
		}
	}

	bool Sheltered(Vector3 position, Vector3 wind)
	{
		Ray upwind = new Ray(position, -wind.normalized);
		RaycastHit hit;
		foreach(Collider blocker in blockers)
		{
			if(blocker != null && blocker.Raycast(upwind, out hit, Mathf.Infinity))
				return true;
		}
		return false;
	}

	void Update()
	{
		if(!updateParticles || particleEmitter == null)
			return;
		Particle[] particles = particleEmitter.particles;
		for(int i = 0; i < particles.Length; i++)
			particles[i].velocity += Wind * Time.deltaTime;
		particleEmitter.particles = particles;
	}
}
