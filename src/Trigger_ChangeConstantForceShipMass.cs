/*
 * Sets TargetObject's ConstantForce to NewForce when a ship heavier than TriggerMass enters, and
 * puts back the force saved at Start once ExitDelay has passed after the last ship collider
 * leaves. shipColliders tracks the ship colliders inside; timer is -1 when idle and counts up from
 * 0 in Update after the last exit.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/Change Constant Force Ship Mass")]
public class Trigger_ChangeConstantForceShipMass : MonoBehaviour
{
   public GameObject TargetObject;
   public Vector3 NewForce;
   public float TriggerMass=1.0f;
   public float ExitDelay;
   internal Vector3 oldForce;
   internal List<Collider> shipColliders = new List<Collider>();
   internal float timer=-1;
   
   void Start ()
   {
		ConstantForce cf = (ConstantForce)TargetObject.GetComponent(typeof(ConstantForce));
		oldForce=cf.force;
   }
   
   // Update is called once per frame
   void Update ()
   {
   		UpdateTimer();
   }
   
   void UpdateTimer()
   {
	  if (timer==-1)
		  return;
		  
 	  if (timer<=ExitDelay)
	  {
		 timer+=Time.deltaTime;
	  }
      else
	  {
  		 timer=-1;
		 
		ConstantForce cf = (ConstantForce)TargetObject.GetComponent(typeof(ConstantForce));
		cf.force=oldForce;
	  }
   }
   
   /// <summary>
   /// A collider is a ship when its attached rigidbody's GameObject carries a ShipIdentifier.
   /// </summary>
   bool CheckForShip(Collider other)
   {
	  if (other.attachedRigidbody != null)
	  {
         ShipIdentifier si = (ShipIdentifier)other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
	     if (si != null)
	     {
           return true;
	     }
	  }
	  return false;
   }
   
      void OnTriggerEnter(Collider other)
      {
	      if (TargetObject==null)
			  return;
			  
		  if (CheckForShip(other))
		  {
              bool found=false;
              foreach(Collider c in shipColliders)
              {
                if (c==other)
					found=true;
              }
              if (!found)
				  shipColliders.Add(other);
				  
              // Only the entering collider's rigidbody mass is checked: with TriggerMass 1, a ship
              // of mass 1 is counted but leaves the force unchanged.
              if (shipColliders.Count>0)
				   if (other.attachedRigidbody.mass>TriggerMass)
				   {
					// A heavy ship coming in cancels a running exit countdown.
					timer=-1;
					ConstantForce cf = (ConstantForce)TargetObject.GetComponent(typeof(ConstantForce));
					cf.force=NewForce;
				   }
		  }
      }
	  
      void OnTriggerExit(Collider other)
      {
		  
	      if (TargetObject==null)
			  return;
			  
 		  if (CheckForShip(other))
		  {
		    shipColliders.Remove(other);
						
		    // An exit that leaves other ship colliders inside starts no countdown, so the new
		    // force stays while any ship collider remains.
		    if (shipColliders.Count<=0)
		     timer=0;
		  }	  
      }
  
}
