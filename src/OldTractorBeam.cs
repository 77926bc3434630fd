/*
 * Grabs a physics object along this object's local down direction and holds it on a spring.
 * Pressing the beam button grabs; releasing it drops the object unless Toggle is set, in which
 * case a second press drops it. Throw pushes the held object along local down and then drops it. A
 * grab links the target, a hook at the hit point, a spring, a connector at the beam, and, if there
 * is a parent, the parent's rigidbody. Particles drawn toward this object are spawned on the hook.
 */
using UnityEngine;
public class OldTractorBeam : MonoBehaviour
{

    public float HoldingDistance = 2.0f;
    public float SpringStrength = 5.0f;
    public float SpringDamper = 2.0f;
    public float Reach = 10.0f;
    public float ThrowForce = 1000.0f;
    public bool Toggle = false;
    public AudioClip Sound;

    private GameObject connector = null;
    private GameObject hook = null;
    /// <summary>
    /// A prefab whose game object is cloned on each grab; its AttractorAnimator is retargeted to
    /// this object.
    /// </summary>
    public AttractorAnimator ParticleSystem = null;
    private GameObject particleSystem = null;
    private GameObject affectedObject = null;
    private AudioSource audioSource;

    public void Start()
    {
        audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioSource.playOnAwake = false;
        audioSource.loop = true;

        audioSource.clip = this.Sound;
    }


    private void Update()
    {
        if (Input.GetButtonDown("ActivateTractorBeam"))
            Activate();
        if (Input.GetButtonUp("ActivateTractorBeam") && !Toggle)
            DestroyBeam();

        if (Input.GetButtonDown("TractorBeamThrow"))
        {
            if (affectedObject != null)
            {
                Vector3 force = transform.rotation * Vector3.down * ThrowForce;
                affectedObject.rigidbody.AddForce(force);   
            }
            DestroyBeam();
        }
    }

    private void Activate()
    {
        int oldLayer = gameObject.layer;
        // Layer 2 is Unity's built-in Ignore Raycast layer, so the ray cannot hit this object; the
        // old layer is restored at the end.
        gameObject.layer = 2;

        if (Toggle && hook != null)
        {
            DestroyBeam();
        }
        else
        {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(transform.position, transform.rotation * Vector3.down, out hit, Reach))
            {
                TractorBeamAffected affected = hit.transform.gameObject.GetComponent(typeof(TractorBeamAffected)) as TractorBeamAffected;
                // Only objects with a TractorBeamAffected component that are not already being
                // pulled can be grabbed. A miss, or any other object, leaves nothing attached.
                if (affected != null && !affected.PulledByTractorBeam)
                {
                    AttachTarget(hit.point, hit.transform.gameObject);
                    affectedObject = hit.transform.gameObject;
                    audioSource.Play();
                }
            }
        }
        gameObject.layer = oldLayer;
    }

    private void DestroyBeam()
    {
        // Does nothing without an active hook. Otherwise the held object receives
        // OnTractorBeamRelease, which needs no receiver.
        if (hook != null)
        {
            Destroy(hook);
            Destroy(connector);
            Destroy(particleSystem);
            affectedObject.SendMessage("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
            affectedObject = null;
            audioSource.Stop();
        }
    }

    private void AttachTarget(Vector3 position, GameObject target)
    {
        // The connector must exist before CreateConstraints springs the hook to its rigidbody, and
        // the hook must exist before the particles are parented to it.
        CreateConnector();
        Vector3 connectorPosition = (transform.position - target.transform.position).normalized * HoldingDistance;
        connectorPosition = connectorPosition + target.transform.position;

        connector.transform.position = connectorPosition;
        CreateConstraints(position, target);
        CreateParticleSystem(hook);
        target.SendMessage("OnTractorBeamPull", SendMessageOptions.DontRequireReceiver);
    }
    private void CreateConnector()
    {
        connector = new GameObject();
        connector.name = "Tractor beam connector";
        Rigidbody cRigidbody = (Rigidbody)connector.AddComponent(typeof(Rigidbody));
        cRigidbody.useGravity = false;

        // With no parent, there is no body to joint the connector to, so it is made kinematic.
        if (transform.parent == null)
        {
            cRigidbody.isKinematic = true;
        }        
    }

    private void CreateConstraints(Vector3 point, GameObject target)
    {
        hook = new GameObject();
        hook.name = "Tractor Beam Hook";
        hook.transform.position = point;
        hook.AddComponent(typeof(Rigidbody));
        ConfigurableJoint hJoint = (ConfigurableJoint)hook.AddComponent(typeof(ConfigurableJoint));
        hJoint.connectedBody = target.rigidbody;
        hJoint.anchor = Vector3.zero;
        // x and y get a damped linear limit, while z keeps the joint's default motion.
        hJoint.xMotion = ConfigurableJointMotion.Limited;
        hJoint.yMotion = ConfigurableJointMotion.Limited;
        SoftJointLimit limit = hJoint.linearLimit;
        limit.damper = 50.00f;
        hJoint.linearLimit = limit;
        hJoint.configuredInWorldSpace = false;

        SpringJoint sJoint = (SpringJoint)hook.AddComponent(typeof(SpringJoint));
        sJoint.connectedBody = connector.rigidbody;
        sJoint.anchor = Vector3.zero;
        sJoint.spring = SpringStrength;
        sJoint.damper = SpringDamper;
        // The spring pulls the hook toward the connector and leaves slack up to HoldingDistance.
        sJoint.maxDistance = HoldingDistance;

        connector.transform.position = transform.position;

        // With a parent, the connector is locked in x and y to the parent's rigidbody, so the held
        // object travels with it.
        if (transform.parent != null)
        {
            ConfigurableJoint pJoint = (ConfigurableJoint)connector.AddComponent(typeof(ConfigurableJoint));
            pJoint.anchor = Vector3.zero;
            pJoint.xMotion = ConfigurableJointMotion.Locked;
            pJoint.yMotion = ConfigurableJointMotion.Locked;
            pJoint.connectedBody = transform.parent.rigidbody;
            pJoint.configuredInWorldSpace = false;
            pJoint.linearLimit = limit;
        }
    }

    private void CreateParticleSystem(GameObject parent)
    {
        // The clone sits on the hook and is parented to it, so it follows the held object while
        // its particles stream toward this object.
        particleSystem = (GameObject)GameObject.Instantiate(ParticleSystem.gameObject);
        var attraction = ((AttractorAnimator)particleSystem.GetComponent(typeof(AttractorAnimator)));
        attraction.Target = this.transform;
        particleSystem.transform.position = parent.transform.position;
        particleSystem.transform.parent = parent.transform;
    }

}
