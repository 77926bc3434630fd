/*
 * Turns targetObject on when a ship or the chosen triggerObject enters the trigger and off when it
 * leaves, or the other way round when ReverseActivation is set. Ship colliders are counted in
 * shipColliders, so several ships, or one ship with several colliders, keep the switched state
 * until the last one exits. The triggerObject path keeps no count: each of its enters and exits
 * switches the target directly.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/ActiveSwitch")]
public class Trigger_ActiveSwitch : MonoBehaviour
{
	public GameObject triggerObject;
	public GameObject targetObject;
	public bool activateOnEnter=true;
	public bool deactvateOnExit=true;
	public bool triggerByShip;
	public bool ReverseActivation=false;
	internal bool isCollidingWithShip=false;
	internal List<Collider> shipColliders = new List<Collider>(); 
	
   void Start ()
   {
   
   }
   
   void Update ()
   {
   
   }
   
   /// <summary>
   /// Maps the requested state through ReverseActivation: with it set, true hides the target and
   /// false shows it.
   /// </summary>
   void SetTargetActive(bool active)
   {
		if (!ReverseActivation)
		{
			targetObject.active=active;
		}
		else
		{
			if (active)
			{
				targetObject.active=false;
			}
			else
			{
				targetObject.active=true;
			}
		}
   }
   
   void OnTriggerEnter(Collider other)
   {
	  if (!activateOnEnter)
		  return;

		  
	  if (triggerByShip)
	  {
		 if (other.attachedRigidbody != null)
		 {
            ShipIdentifier si = (ShipIdentifier)other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
	        if (si != null)
	        {
				bool found=false;
				foreach(Collider c in shipColliders)
				{
					if (c==other)
						found=true;
				}
				// Each collider is stored once, so a repeated enter for the same collider does not
				// inflate the count that exit later lowers.
				if (!found)
					shipColliders.Add(other);
					
				if (shipColliders.Count>0)
				   SetTargetActive(true);
	        }
		 }
	  }
	  if (triggerObject != null && other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject)
		  SetTargetActive(true);
   }
   
   void OnTriggerExit(Collider other)
   {
	  if (!deactvateOnExit)
		  return;
		 
	  if (triggerByShip)
	  {
		 if (other.attachedRigidbody != null)
		 {
            ShipIdentifier si = (ShipIdentifier)other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
	        if (si != null)
	        {
				shipColliders.Remove(other);
						
				if (shipColliders.Count<=0)
				  SetTargetActive(false);
	        }
		 }
	  }
	  if (triggerObject != null && other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject)
		  SetTargetActive(false);
   }


}
