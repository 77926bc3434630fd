/*
 * Makes PhysicsObject's rigidbody kinematic, so physics no longer moves it, when a ship enters (if
 * triggerByShip is set) or when the chosen triggerObject's rigidbody enters.
 */
using UnityEngine;

[AddComponentMenu("Triggers/UnPhysicalize")]
public class Trigger_UnPhysicalize : MonoBehaviour {
	
	
	public GameObject PhysicsObject;
	public GameObject triggerObject;
	public bool triggerByShip=true;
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
		if(triggerByShip)
		if(other.attachedRigidbody != null)
		if(other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier))!= null)
		{
			PhysicsObject.rigidbody.isKinematic = true;
		}
		
		// This is checked apart from the ship test; either match is enough.
		if(triggerObject != null)
		if(other.attachedRigidbody != null)
		if(other.attachedRigidbody.gameObject == triggerObject)
		{
			PhysicsObject.rigidbody.isKinematic = true;
		}
	}
}
