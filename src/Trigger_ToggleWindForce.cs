/*
 * Sets a wind area's strength to NewWindForce while ships are inside the trigger and restores the
 * strength saved at Start once the last ship collider leaves.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/ToggleWindForce")]
public class Trigger_ToggleWindForce : MonoBehaviour  {
		
	public WindArea TargetObject;
	public Vector3 NewWindForce;
	internal Vector3 oldWindForce;
	internal List< Collider> colliders = new List<Collider>();

	// Use this for initialization
	void Start () 
	{
		if(TargetObject != null)
		oldWindForce = TargetObject.strength;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.attachedRigidbody != null)
		if(other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null)
		{
			// Colliders are counted one by one, so a ship with several colliders is tracked until
			// all of them have left.
			colliders.Add(other);
			if(colliders.Count > 0)
			{
				TargetObject.strength = NewWindForce;
			}
		}
		
	}
	private void OnTriggerExit(Collider other)
	{
		if(other.attachedRigidbody != null)
		if(other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null)
		{
			colliders.Remove(other);
			if(colliders.Count <1)
			{
				TargetObject.strength = oldWindForce;
			}
		}
	}
}
