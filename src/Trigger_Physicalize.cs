/*
 * Switches PhysicsObject's rigidbody from kinematic to simulated and pushes it with setForce when
 * a ship or the given triggerObject enters. hasTriggered records any firing; with triggerOnlyOnce
 * set, later enters do nothing. Connect and Release have empty bodies.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Physicalize")]
public class Trigger_Physicalize : MonoBehaviour
{
   public GameObject PhysicsObject;
   public Vector3 setForce;
   public bool triggerByShip=true;
   public GameObject triggerObject;
   public bool triggerOnlyOnce=false;
   internal bool hasTriggered=false;
   
   // Use this for initialization
   void Start ()
   {
   
   }
   
   // Update is called once per frame
   void Update ()
   {
   }
   
   void OnTriggerEnter(Collider other)
   {
	  if (triggerByShip)
	  {
		 if (other.attachedRigidbody != null)
		 {
            ShipIdentifier si = (ShipIdentifier)other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
	        if (si != null)
	        {
		      if (!triggerOnlyOnce || !hasTriggered)
		      {
		         PhysicsObject.rigidbody.isKinematic = false;
		         PhysicsObject.rigidbody.AddForce(setForce);
				 hasTriggered=true;
		      }
		    }
		 }
	  }
	  // Checked separately from the ship path; with triggerOnlyOnce set, hasTriggered stops this
	  // block when the ship path already fired for the same enter.
	  if (triggerObject!=null && other.attachedRigidbody != null && other.attachedRigidbody.gameObject == triggerObject)
	  {
		      if (!triggerOnlyOnce || !hasTriggered)
		      {
		         PhysicsObject.rigidbody.isKinematic = false;
		         PhysicsObject.rigidbody.AddForce(setForce);
				 hasTriggered=true;
		      }
      }
   }
   
   internal void Connect()
   {
   }
   
   internal void Release()
   {
   }
}
