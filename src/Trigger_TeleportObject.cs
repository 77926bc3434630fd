/*
 * When one of the listed rigidbodies enters, stops it and moves it to Destination1 or Destination2
 * offset from this trigger, alternating on each teleport; both spots are drawn as gizmos.
 */
using UnityEngine;

public class Trigger_TeleportObject : MonoBehaviour {
	
	public Rigidbody [] Objects;
	
	public Vector3 Destination1;
	public Vector3 Destination2;
    public bool Lock2D = true;

	/// <summary>
	/// 0 picks Destination1 next and 1 picks Destination2; all listed bodies share this.
	/// </summary>
	internal int mCycle = 0;
	// Use this for initialization
	void Start () {
	}
	void OnTriggerEnter(Collider other) 
	{
		foreach(Rigidbody body in Objects)
		{
			if(other == body.collider)
			{
				
				other.rigidbody.velocity = Vector3.zero;
				
				Vector3 destination;
				if(mCycle == 0)
				{
					destination = Destination1;
					mCycle = 1;
				}
				else
				{
					destination = Destination2;
					mCycle = 0;
				}
                // With Lock2D the body keeps its own z, so it stays on its plane.
                if (Lock2D)
                {
                    destination = destination + transform.position;
                    destination.z = other.gameObject.transform.position.z; ;
                    other.gameObject.transform.position = destination;
                }
                else
                {
                    other.gameObject.transform.position = transform.position + destination;
                }
			}
		}
	}	
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawCube(transform.position + Destination1, Vector3.one * 3f);
        Gizmos.DrawCube(transform.position + Destination2, Vector3.one * 3f);
    }
}
