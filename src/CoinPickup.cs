/*
 * A coin that reacts when a rigidbody carrying ShipIdentifier enters its trigger. It plays its
 * sound, increments IngameGui.CollectedCoins, spawns Particle and Text copies and hides its first
 * child. It then destroys itself once the sound has finished.
 */
using UnityEngine;

public class CoinPickup : MonoBehaviour
{
	private bool hasCollided = false;
	
	public GameObject Particle;
	public GameObject Text;
	
	void Start ()
	{
		// Every coin's Start sets the shared counter to zero, so any pickups counted before a coin
		// starts are wiped.
		IngameGui.CollectedCoins = 0;
	}
	
	void Update ()
	{			
		if(hasCollided && audio.isPlaying == false)
		{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.attachedRigidbody == null || hasCollided)
			return;
		
		ShipIdentifier identifier = collider.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
		if(identifier != null)
		{
			PickedUpByShip();
		}
	}
	
	void PickedUpByShip()
	{
		hasCollided = true;
		audio.Play();
		
		IngameGui.CollectedCoins++;
		
		GameObject particle = Instantiate(Particle, transform.position, Quaternion.identity) as GameObject;
		particle.hideFlags = HideFlags.HideInInspector;
		
		GameObject textGui = Instantiate(Text, transform.position, transform.rotation) as GameObject;
		textGui.hideFlags = HideFlags.HideInInspector;
		
		transform.GetChild(0).gameObject.active = false;
	}
}
