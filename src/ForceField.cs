/*
 * Bounces a ship that enters the trigger. With no colliderObject, the ship's velocity is reversed
 * at PushSpeed; otherwise colliderObject's collider turns solid until the ship leaves. While any
 * entered collider is still listed, further entries are ignored, and Start throws if bounceSound
 * is unset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Gameplay/Force Field")]
public class ForceField : MonoBehaviour
{
	public Vector3 force;
	public GameObject colliderObject;
	public float PushSpeed;
	public AudioSource bounceSound;
	private List<Collider> colliders = new List<Collider>();
	
	void Start()
	{
		if(bounceSound == null)
			throw new Exception("No AudioSource attached to ForceField");
	}

	void OnTriggerEnter(Collider other)
	{
		if(colliders.Count > 0)
		{
			return;
		}
		
		if(other.attachedRigidbody != null && other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
		{
			if(colliderObject == null)
			{
				// For example, a velocity of (0,0,8) with PushSpeed 3 becomes (0,0,-3).
				Vector3 normal = other.attachedRigidbody.velocity;
				normal.Normalize();
				normal *= -1;
				normal *= PushSpeed;
				other.attachedRigidbody.velocity = normal;
			}
			else
			{
				colliderObject.collider.isTrigger = false;
			}
			
			colliders.Add(other);
			bounceSound.Play();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.attachedRigidbody != null && other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
		{
			if(colliderObject != null)
				colliderObject.collider.isTrigger = true;
			colliders.Remove(other);
		}
	}
}
