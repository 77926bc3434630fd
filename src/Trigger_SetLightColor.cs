/*
 * Sets targetLight's color to lightColor when a ship or the given triggerObject enters the
 * trigger, and puts back the color read at Start when one leaves; each direction is gated by
 * activateOnEnter and deactvateOnExit. No count of colliders is kept, so the first exit of any
 * ship collider restores the color even if others remain inside.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Set Light Color")]
public class Trigger_SetLightColor : MonoBehaviour
{
	public GameObject triggerObject;
	public Color lightColor;
	public Light targetLight;
	public bool activateOnEnter=true;
	public bool deactvateOnExit=true;
	public bool triggerByShip;
	internal Color originalColor;
	
   void Start ()
   {
		// originalColor has to be read here, before any entry, since DeactivateTarget restores to
		// it.
		originalColor = targetLight.color;
   }
   
   void Update ()
   {
   
   }
   
   void ActivateTarget()
   {
	   targetLight.light.color = lightColor;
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
				ActivateTarget();
	        }
		 }
	  }
	  if (triggerObject != null && other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject)
		  ActivateTarget();
   }
   
   void DeactivateTarget()
   {
	   targetLight.light.color = originalColor;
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
				DeactivateTarget();
	        }
		 }
	  }
	  if (triggerObject != null && other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject)
		  DeactivateTarget();
   }
}
