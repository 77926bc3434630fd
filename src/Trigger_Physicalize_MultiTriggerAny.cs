using UnityEngine;

[AddComponentMenu("Triggers/ Physicalize MultiTrigger Any")]
public class Trigger_Physicalize_MultiTriggerAny : MonoBehaviour
{
   public GameObject[] TargetObjects;
   public GameObject[] TriggerObjects;
   
   void Start ()
   {
   }
   
   // Update is called once per frame
   void Update ()
   {
   }

   void OnTriggerEnter(Collider other)
   {
      foreach(GameObject go in TriggerObjects)
      {
	     // Any of the listed trigger objects releases all targets; a collider with no rigidbody is
	     // none of them.
	     if (other.attachedRigidbody!=null && other.attachedRigidbody.gameObject==go)
		 {
			SetKinematic(TargetObjects, false);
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
   }
}
