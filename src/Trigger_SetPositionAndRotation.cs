/*
 * Moves one chosen rigidbody to a fixed position and Euler rotation when it enters the trigger,
 * optionally zeroing its velocity, turning on another object and turning this one off. The
 * entering collider is listed so that only the first entry acts; on exit it is removed, and once
 * the list is empty the activated object is turned off again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[AddComponentMenu("Triggers/SetPositionAndRotation")]
public class Trigger_SetPositionAndRotation : MonoBehaviour
{
    public GameObject TriggerObject;
    public Vector3 Position;
    public Vector3 Rotation;
    public bool keepVelocity;
	public GameObject ActivateObject;
	public bool DeactivateMe;
	internal List< Collider> colliders = new List<Collider>();

	private void OnTriggerEnter(Collider other)
	{
		if(other.attachedRigidbody != null)
			if(colliders.Count < 1)
				if(other.attachedRigidbody.gameObject == TriggerObject)
				{
                    if (!keepVelocity)
                    {
                        TriggerObject.rigidbody.velocity = new Vector3(0, 0, 0);
                    }
                    Quaternion bodyRotation = TriggerObject.rigidbody.rotation;
                    // Setting eulerAngles rebuilds the whole quaternion from Rotation.
                    bodyRotation.eulerAngles = Rotation;

                    TriggerObject.rigidbody.rotation = bodyRotation;
                    TriggerObject.rigidbody.position = Position;
					if(ActivateObject != null)
					{
						ActivateObject.active = true;
					}
					if(DeactivateMe)
					gameObject.active = false;
					colliders.Add(other);
					
				}			
	}
	private void OnTriggerExit(Collider other)
	{
		if(other.attachedRigidbody == null)
			return;
		
		if(other.attachedRigidbody.gameObject == TriggerObject)
		{
			colliders.Remove(other);
			if( colliders.Count < 1 && ActivateObject != null)
			{
				ActivateObject.active = false;
			}
		}
	}
}
