using UnityEngine;



[AddComponentMenu("Triggers/UnLock2D")]
public class Trigger_UnLock2D : MonoBehaviour {
	

	public GameObject TriggerObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Any collider frees the joint's z movement and x and y rotation, and switches its axes to
	/// world space.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
	    if(TriggerObject != null)
        {
            ConfigurableJoint i = (ConfigurableJoint)TriggerObject.GetComponent(typeof(ConfigurableJoint));
            if(i != null)
            {
                i.zMotion = ConfigurableJointMotion.Free;      
                i.angularXMotion = ConfigurableJointMotion.Free;      
                i.angularYMotion = ConfigurableJointMotion.Free;      
			i.configuredInWorldSpace=true; 
            }
            
        }
	}
}
