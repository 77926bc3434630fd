using UnityEngine;

public class Trigger_KillShip : MonoBehaviour {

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
		// A collider with no attached Rigidbody is no ship. Only the hit collider's own object is
		// deactivated, not the whole ship.
		if (other.attachedRigidbody == null)
			return;
		ShipIdentifier ship = other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
		if (ship != null)
		{
			other.gameObject.active = false;
		}
	}
}
