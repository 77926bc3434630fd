/*
 * Sets every TargetObject's ConstantForce to NewForce only while all TriggerObjects are inside the
 * trigger at once, and otherwise puts back each target's force recorded at Start. colliders holds
 * the colliders currently inside; each enter or exit updates it and then re-evaluates the whole
 * condition in EnterExit, so the forces follow the latest state.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/Change Constant Force Multi-Trigger")]
public class Trigger_ChangeConstantForceMultiTrigger : MonoBehaviour
{
   public GameObject[] TriggerObjects;
   public GameObject[] TargetObjects;
   public Vector3 NewForce;
   
   internal List<Collider> colliders = new List<Collider>();
   internal List<Vector3> startForce = new List<Vector3>();
   
   void Start ()
   {
     foreach(GameObject go in TargetObjects)
     {
        ConstantForce cf = (ConstantForce)go.GetComponent(typeof(ConstantForce));
	    startForce.Add(cf.force);
    }
   }
   
   // Update is called once per frame
   void Update ()
   {
   }
   
   /// <summary>
   /// A trigger object counts as inside when any stored collider's rigidbody belongs to it; an
   /// empty TriggerObjects array returns true.
   /// </summary>
   bool IsAllInsideTrigger()
   {
	   foreach(GameObject go in TriggerObjects)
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
   
   void EnterExit()
   {
      if (IsAllInsideTrigger())
      {
			SetForce(TargetObjects, NewForce);
      }
	  else
	  {
          // startForce was filled in TargetObjects order at Start, so index pairs each target with
          // its own saved force.
          int index=0;
	      foreach(GameObject go in TargetObjects)
          {
            ConstantForce cf = (ConstantForce)go.GetComponent(typeof(ConstantForce));
            cf.force=startForce[index];
		    index++;
          }
	  }
   }
   
   
   void OnTriggerEnter(Collider other)
   {
		colliders.Add(other);
		EnterExit();
   }
   
   void SetForce(GameObject[] targetObjects, Vector3 force)
   {
      foreach(GameObject go in targetObjects)
      {
	    ConstantForce cf = (ConstantForce)go.GetComponent(typeof(ConstantForce));
        cf.force = force;
      }
   }
   
   void OnTriggerExit(Collider other)
   {
	    colliders.Remove(other);
		EnterExit();
   }
}
