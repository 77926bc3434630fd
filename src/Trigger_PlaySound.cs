/*
 * Plays Source when TriggerObject's rigidbody enters the trigger; with playOnce set, only the
 * first such entry plays.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Play Sound")]
public class Trigger_PlaySound : MonoBehaviour
{
   public AudioSource Source;
   public GameObject TriggerObject=null;
   public bool playOnce=true;
   
   internal bool soundPlayed=false;
   
   // Use this for initialization
   void Start ()
   {
   }
   
   // Update is called once per frame
   void Update ()
   {
   }
   
   void Play()
   {
	  if (Source != null)
	  {
	  	  Source.Play();
	  }
   }

   void OnTriggerEnter(Collider other)
   {
	  
	  // soundPlayed is set only after a matching entry, so other colliders never use up the single
	  // play.
	  if (soundPlayed && playOnce)
	   return;
	   
	   	  
      if (other.attachedRigidbody!=null && other.attachedRigidbody.gameObject==TriggerObject)
      {			
		     Play();
		     soundPlayed = true;
      }
   }
}
