/*
 * Runs this object's hinge motor only while TriggerObject's TractorBeamAffected component reports
 * no tractor-beam pull, and logs every frame if that component was not found.
 */
using UnityEngine;

[AddComponentMenu("Disabler/DisableOnTractorBeamProxy")]
public class DisableOnTractorBeamProxy : MonoBehaviour
{
    public GameObject TriggerObject;
    internal TractorBeamAffected tbAffected;


    void Start()
    {
        tbAffected = (TractorBeamAffected)TriggerObject.GetComponent("TractorBeamAffected");
    }

    void Update()
    {
        if (tbAffected != null)
        {
            hingeJoint.useMotor = !tbAffected.PulledByTractorBeam;
        }
        else
        {
            Debug.Log("DisableOnTractorBeamProxy: No TriggerObject Set!");
        }
    }

}
