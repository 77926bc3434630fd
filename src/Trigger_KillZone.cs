using UnityEngine;

[AddComponentMenu("Triggers/Kill Zone")]
public class Trigger_KillZone : MonoBehaviour
{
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
		// Deactivates only the GameObject that owns the collider, not its rigidbody root.
		other.gameObject.active=false;
   }
}
