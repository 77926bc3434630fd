/*
 * When anything enters, frees the trigger object's configurable joint along z and around x and y,
 * and switches it to world-space configuration; the other axes keep their settings.
 */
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
	void OnTriggerEnter(Collider other)
	{
	    // The entering collider is not checked, so any object can set this off.
	    if(TriggerObject != null)
        {
            ConfigurableJoint joint = (ConfigurableJoint)TriggerObject.GetComponent(typeof(ConfigurableJoint));
            if(joint != null)
            {
                joint.zMotion = ConfigurableJointMotion.Free;      
                joint.angularXMotion = ConfigurableJointMotion.Free;      
                joint.angularYMotion = ConfigurableJointMotion.Free;      
			joint.configuredInWorldSpace=true; 
            }
            
        }
	}
}
