/*
 * Every delay interval, spawns catapult ammo at this transform if no ammo touched the trigger
 * since the last check and the trigger object still points within Precition degrees of its
 * starting direction.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Spawn Catapult Ammo")]
public class Trigger_SpawnCatapultAmmo : MonoBehaviour
{

    public GameObject spawnObject;
    public GameObject triggerObject;
    public Vector3 triggerRotation;

    public float Precition = 5f;
    internal  bool inMe;
    internal float timer, delay = 1.0f;
    internal Vector3 initialDirection, maxDirection;
    internal float initialDotAngle;

    // Use this for initialization

    void Start()
    {        
        initialDirection = Vector3.Normalize(triggerObject.transform.right);
        Quaternion rot = triggerObject.transform.rotation * Quaternion.AngleAxis(Precition, Vector3.forward);
        maxDirection = rot * Vector3.right;
        // This is the dot of two unit vectors Precition degrees apart, i.e. cos(Precition); for 5
        // it is about 0.996.
        initialDotAngle = Vector3.Dot(initialDirection, maxDirection);
        
    }

    void FixedUpdate()
    {
        if (timer < delay)
        {
            timer = timer + Time.deltaTime;
            return;
        }
        timer = 0;
        // inMe stays true if ammo was inside at any step since the last check.
        if (inMe == false)
        {
            Vector3 currentDirection = Vector3.Normalize(triggerObject.transform.right);
            float dotAngle = Vector3.Dot(initialDirection, currentDirection);
            // A larger dot means a smaller angle, so this passes within Precition degrees.
            if (dotAngle >= initialDotAngle)
            {
                Instantiate(spawnObject, transform.position, transform.rotation);
            }
            
        }
        inMe = false;        
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent(typeof(CatapultAmmo)) != null)
        {
            inMe = true;
        }
    }
}
