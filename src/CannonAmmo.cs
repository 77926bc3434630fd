/*
 * Counts down the life of a cannon shot once it has left the spawn trigger, then spawns the
 * optional DeathObject in its place and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Cannon Ammo")]
public class CannonAmmo : MonoBehaviour
{
	public GameObject DeathObject;
	
	private float timer = 0;
	private float LifeTime = 5;

	internal bool inSpawnArea = true;
	
	void Start ()
	{
		//deactive fire
		if (particleEmitter != null)
			particleEmitter.emit = false;
	}
	
	void FixedUpdate ()
	{	
		if ( ! inSpawnArea) {
			// The timer only advances after leaving the spawn area, giving five seconds of
			// FixedUpdate time.
			if (timer < LifeTime) {
				timer += Time.deltaTime;
			} else {
				
				//kill object
				if (DeathObject != null)
					Instantiate(DeathObject, transform.position, transform.rotation);
				
				Destroy(gameObject);
			}
		}
	}


	void OnDisable ()
	{
	}


	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.GetComponent (typeof(Trigger_SpawnCannonAmmo)) != null) {
			inSpawnArea = false;
		}
	}
}
