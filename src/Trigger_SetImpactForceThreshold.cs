/*
 * Sets TargetObject's impactForceThreshold to NewImpactForceThreshold when something enters the
 * trigger.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Set Impact Force Threshold")]
public class Trigger_SetImpactForceThreshold : MonoBehaviour
{
   public Breakable TargetObject;
   
   public GameObject TriggerObject;
   public int NewImpactForceThreshold=10;
   
   void Start ()
   {
   
   }
   
   // Update is called once per frame
   void Update ()
   {
   }
   
   void OnTriggerEnter(Collider other)
   {
	   	  
      // With no TriggerObject, any entering collider applies the value; otherwise only a collider
      // whose rigidbody belongs to TriggerObject does.
      if (TriggerObject==null)
      {
		  TargetObject.impactForceThreshold=NewImpactForceThreshold;
      }
	  else
	  if (other.attachedRigidbody!=null && other.attachedRigidbody.gameObject==TriggerObject)
      {
		  TargetObject.impactForceThreshold=NewImpactForceThreshold;
      }
   }
   
      void OnTriggerExit(Collider other)
      {
		  
      }
}
