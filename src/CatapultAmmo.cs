/*
 * Once a catapult shot has left its spawn trigger and five seconds have passed, it turns on its
 * fire emitter and hides its mesh.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Catapult Ammo")]

public class CatapultAmmo : MonoBehaviour 
{
	private float timer = 0;
	private float LifeTime = 5;
	
	private bool inSpawnArea = true;
	
	void Start ()
	{
		//deactive fire
		particleEmitter.emit = false;
	}
	
	void FixedUpdate ()
	{	
		if(inSpawnArea == false) {
			if(timer < LifeTime) {
				timer += Time.deltaTime;
			}
			else
			{
				//activate fire
				particleEmitter.emit = true;
				
				MeshRenderer meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
				meshRenderer.enabled = false;
			}
		}
	}
	
	void OnDisable()
	{
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.GetComponent(typeof(Trigger_SpawnCatapultAmmo)) != null)
		{
			inSpawnArea = false;
		}
    }
}
