/*
 * Spawns effect prefabs at collision contacts that a parent relays through OnChildCollisionEnter
 * and OnChildCollisionStay messages, and keeps only contacts on this object's own collider.
 * Impacts faster than collisionVelocityThreshold spawn spawnOnCollide. Sliding contacts faster
 * than grindVelocityThreshold spawn spawnOnFriction, but only while the allowSpawnFriction permit
 * is open; FixedUpdate reopens it every minimumSpawnDelay seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("Miscellaneous/ChildCollisionEffect")]
public class ChildCollisionEffect : MonoBehaviour
{
    public GameObject spawnOnCollide;
    public GameObject spawnOnFriction;
    public float minimumSpawnDelay = 0.1f;
    public float grindVelocityThreshold = 10f;
    public float collisionVelocityThreshold = 10f;
    private Timer timer;
    private bool allowSpawnFriction;

    void Start()
    {
        timer = new Timer();
        timer.Reset();
    }

    void FixedUpdate()
    {
        if (timer.GetElapsed() >= minimumSpawnDelay)
        {
            timer.Reset();
            allowSpawnFriction = true;
        }
    }

    void OnChildCollisionEnter(Collision collision)
    {
        if (spawnOnCollide != null)
        {
            if (collision.relativeVelocity.magnitude >= collisionVelocityThreshold)
            {
                foreach (ContactPoint contact in collision.contacts)
                {
                    // Every child gets the same relayed Collision, so this test skips contacts
                    // that belong to sibling colliders.
                    if (contact.thisCollider == collider)
                    {
                        // LookRotation points the effect's forward axis along the contact normal,
                        // and parenting makes it move with this object.
                        GameObject newObject = Instantiate(spawnOnCollide, contact.point, Quaternion.LookRotation(contact.normal)) as GameObject;
                        newObject.hideFlags = HideFlags.HideInInspector;
                        newObject.transform.parent = transform;
                    }
                }
            }
        }
    }

    void OnChildCollisionStay(Collision collision)
    {
        if (allowSpawnFriction)
        {
            if (spawnOnFriction != null)
            {
                if (collision.relativeVelocity.magnitude >= grindVelocityThreshold)
                {
                    foreach (ContactPoint contact in collision.contacts)
                    {
                        if (contact.thisCollider == collider)
                        {
                            // Clearing the permit here makes later stay messages wait for
                            // FixedUpdate, but the other contacts in this loop still spawn.
                            allowSpawnFriction = false;
                            GameObject newObject = Instantiate(spawnOnFriction, contact.point, Quaternion.LookRotation(contact.normal)) as GameObject;
                            newObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.DontSave | HideFlags.NotEditable;
                            newObject.transform.parent = transform;
                        }
                    }
                }
            }
        }
    }
}
