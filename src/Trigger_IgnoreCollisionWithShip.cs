/*
 * Makes IgnoreObject's collider pass through every ship collider that enters the trigger and
 * records each one in colliders. Connect turns the ignoring on and Release turns it off for each
 * recorded collider that is not null; with UpdateIgnoreList set, FixedUpdate reapplies Connect
 * every physics step. IgnoreObject here is a GameObject, and its collider is the one used.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/Ignore Collision With Ship")]
public class Trigger_IgnoreCollisionWithShip : MonoBehaviour
{
   public GameObject IgnoreObject;
   public bool UpdateIgnoreList=false;
   
   internal List<Collider> colliders = new List<Collider>();
   
   void Start ()
   {
   }
   
   // Update is called once per frame
   void Update ()
   {
   }
   
   void OnTriggerEnter(Collider other)
   {
	   foreach(Collider c in colliders)
	   {
		   if (c==other)
		      return;
	   }
	   
	   if (other.attachedRigidbody != null)
		  {
            ShipIdentifier si = (ShipIdentifier)other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
	        if (si != null)
	        {
		      Physics.IgnoreCollision(IgnoreObject.collider, other);
			  colliders.Add(other);
			}
		  }
   }
   
   internal void Connect()
   {
	   foreach(Collider c in colliders)
	   {
		  if (c!=null)
		      Physics.IgnoreCollision(IgnoreObject.collider, c, true);
	   }
   }
   
   internal void Release()
   {
	   foreach(Collider c in colliders)
	   {
		  if (c!=null)
		      Physics.IgnoreCollision(IgnoreObject.collider, c, false);
	   }
   }
   
   void FixedUpdate()
   {
       if (UpdateIgnoreList)
         Connect();
   }

}
