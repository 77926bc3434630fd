/*
 * Spawns a copy of Spawn at this position plus Offset each time the Trigger object's collider
 * enters, and draws that spot as a unit cube gizmo when selected.
 */
using System;
using UnityEngine;

class Trigger_SpawnObject : MonoBehaviour {
	
	public GameObject Trigger;
	public GameObject Spawn;
	public Vector3 Offset = Vector3.zero;
	
	void Start () 
	{
		if(Trigger == null || Spawn == null)
			throw new ArgumentNullException();		
	}

	void OnTriggerEnter(Collider other) 
	{
		if(other == Trigger.collider)
		{
			GameObject spawned = Instantiate(Spawn) as GameObject;
			spawned.transform.position =  transform.position + Offset;
		}
	}

    void OnDrawGizmosSelected()
    {        
        Gizmos.DrawCube(transform.position + Offset, Vector3.one);
    }
}
