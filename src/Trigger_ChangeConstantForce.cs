/*
 * While TriggerObject is inside the trigger, AffectedObject's ConstantForce is set to
 * ChangeToForce, and the force read at Start is kept in oldForce. Leaving starts a countdown in
 * timer, which Update advances by frame time; once it exceeds ExitDelay the old force is put back.
 * A timer of -1 means no countdown is running.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Change Constant Force")]
public class Trigger_ChangeConstantForce : MonoBehaviour
{
   public GameObject TriggerObject;
   public GameObject AffectedObject;
   public Vector3 ChangeToForce;
   public float ExitDelay;
   internal Vector3 oldForce;
   internal float timer=-1;
   
   void Start ()
   {
		ConstantForce cf = (ConstantForce)AffectedObject.GetComponent(typeof(ConstantForce));
		oldForce=cf.force;
   }
   
   // Update is called once per frame
   void Update ()
   {
   		UpdateTimer();
   }
   
   void UpdateTimer()
   {
	  if (timer==-1)
		  return;
		  
 	  // Counts up from 0; with ExitDelay 2, the restore happens on the first frame after timer has
 	  // passed 2.
 	  if (timer<=ExitDelay)
	  {
		 timer+=Time.deltaTime;
	  }
      else
	  {
  		 timer=-1;
		 
		ConstantForce cf = (ConstantForce)AffectedObject.GetComponent(typeof(ConstantForce));
		cf.force=oldForce;
	  }
   }
   
      void OnTriggerEnter(Collider other)
      {
	      if (TriggerObject==null || AffectedObject==null)
			  return;
			  
		  if (other.gameObject==TriggerObject)
		  {
			// Coming back in cancels a running exit countdown.
			timer=-1;
			ConstantForce cf = (ConstantForce)AffectedObject.GetComponent(typeof(ConstantForce));
			cf.force=ChangeToForce;
		  }
      }
	  
      void OnTriggerExit(Collider other)
      {
		  
	      if (TriggerObject==null || AffectedObject==null)
			  return;
			  
		  if (other.gameObject==TriggerObject)
		  {
			timer=0;
		  }
      }
  
}
