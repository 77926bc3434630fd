/*
 * Makes IgnoreObject pass through every non-ship rigidbody collider that enters the trigger,
 * remembering each in colliders. Connect and Release switch that ignoring on or off for each
 * remembered collider that is not null and whose GameObject is active; with UpdateIgnoreList set,
 * FixedUpdate calls Connect every physics step.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Triggers/Collide With Ship")]
public class Trigger_CollideWithShip : MonoBehaviour
{
   public Collider IgnoreObject;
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
	   // The IgnoreObject itself is skipped, and so is any collider already in the list.
	   if (IgnoreObject==other)
		   return;
		   
	   foreach(Collider c in colliders)
	   {
		   if (c==other)
		      return;
	   }
	   
	   if (other.attachedRigidbody != null)
		  {
            ShipIdentifier si = (ShipIdentifier)other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier));
	        if (si == null)
	        {
		      Physics.IgnoreCollision(IgnoreObject, other);
			  colliders.Add(other);
			}
		  }
   }
   
   internal void Connect()
   {
	   foreach(Collider c in colliders)
	   {
		  if (c!=null && c.gameObject.active)
		      Physics.IgnoreCollision(IgnoreObject, c, true);
	   }
   }
   
   internal void Release()
   {
	   foreach(Collider c in colliders)
	   {
		  if (c!=null && c.gameObject.active)
		      Physics.IgnoreCollision(IgnoreObject, c, false);
	   }
   }
   
   void FixedUpdate()
   {
       if (UpdateIgnoreList)
         Connect();
   }

}
