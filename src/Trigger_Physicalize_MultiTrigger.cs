/*
 * Releases PhysicsObject and every entry of PhysicsObjects from kinematic mode once all
 * triggerObjects are inside the trigger together. colliders lists the colliders inside, added on
 * enter and removed on exit, but the condition is re-checked only on enter. PhysicsObject, if set,
 * also gets setForce and, when setMass is positive, setMass; an enter that leaves the condition
 * unmet puts back the mass read at Start.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/Physicalize_MultiTrigger")]
public class Trigger_Physicalize_MultiTrigger : MonoBehaviour
{
   public GameObject PhysicsObject;
   public GameObject[] PhysicsObjects;
   public GameObject[] triggerObjects;
   public Vector3 setForce;
   public float setMass;
   
   internal float oldMass;
   internal List<Collider> colliders = new List<Collider>();
   
   void Start ()
   {
        if (PhysicsObject!=null)
		{
		    oldMass=PhysicsObject.rigidbody.mass;
		}
   }
   
   // Update is called once per frame
   void Update ()
   {
   }
   
   bool IsAllInsideTrigger()
   {
	   foreach(GameObject go in triggerObjects)
	   {
		   bool found=false;
		   foreach(Collider c in colliders)
		   {
			   if (c.attachedRigidbody!=null)		  
			   if (c.attachedRigidbody.gameObject==go)
			   {
				   found=true;
				   break;
			   }
		   }
		   if (!found)
			   return false;
	   }
	   
	   return true;
   }
   
   void OnTriggerEnter(Collider other)
   {
	    colliders.Add(other);
		
        // oldMass is the mass taken at Start, which the restore below brings back.
        if (IsAllInsideTrigger())
        {
			
            if (PhysicsObject!=null)
			{	
	            PhysicsObject.rigidbody.isKinematic = false;
		        PhysicsObject.rigidbody.AddForce(setForce);
				
				// A setMass of 0 or less keeps the current mass.
				if (setMass>0)
					PhysicsObject.rigidbody.mass=setMass;
			}


			// Runs even when PhysicsObject is null; each object is also woken so the simulation
			// moves it at once.
			SetKinematic(PhysicsObjects, false);
        }
		else 
		{
			if (PhysicsObject!=null)
			{	
				PhysicsObject.rigidbody.mass=oldMass;
			}
			
		}
   }
   
   void SetKinematic(GameObject[] gameObjects, bool iskinematic)
   {
	  foreach(GameObject go in gameObjects)
	  {
		 go.rigidbody.isKinematic = iskinematic;
		 go.rigidbody.WakeUp();
	  }
   }
   
   void OnTriggerExit(Collider other)
   {
	   colliders.Remove(other);
   }
}
