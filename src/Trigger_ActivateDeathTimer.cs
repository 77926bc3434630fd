/*
 * When a body carrying a CannonAmmo component enters the trigger, clears that ammo's inSpawnArea
 * flag; all other colliders are ignored.
 */
using UnityEngine;

[AddComponentMenu("Triggers/ActivateDeathTimer")]
public class Trigger_ActivateDeathTimer : MonoBehaviour
{
   void OnTriggerEnter(Collider other)
   {
	  if (other.attachedRigidbody != null)
	  {
		  CannonAmmo ca = (CannonAmmo)other.attachedRigidbody.gameObject.GetComponent(typeof(CannonAmmo));
		  if (ca != null)
		  {
			  ca.inSpawnArea = false;
		  }
	  }
   }
}
