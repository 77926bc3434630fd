/*
 * Spawns effect prefabs at every contact point of collisions reported to this object, with no
 * per-collider filter. Impacts faster than collisionVelocityThreshold spawn spawnOnCollide.
 * Ongoing contacts spawn spawnOnFriction only in a stay call that finds the permit open, and
 * FixedUpdate reopens that permit every minimumSpawnDelay seconds. With shipOnly set, both paths
 * ignore collisions whose other rigidbody has no ShipIdentifier component.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("Miscellaneous/CollisionEffect")]
public class CollisionEffect : MonoBehaviour
{
    public bool shipOnly = false;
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

    /// <summary>
    /// Returns false when there is no Collision or when the other collider has no Rigidbody, as
    /// with a static collider, so shipOnly drops those contacts too.
    /// </summary>
    bool ShipCollision(Collision collision)
    {
        if (collision != null && collision.rigidbody != null)
        {
            if (collision.rigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
                return true;
        }

        return false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (spawnOnCollide != null)
        {
            if (collision.relativeVelocity.magnitude >= collisionVelocityThreshold)
            {
                // The component lookup runs only after the prefab and speed tests pass, so slow
                // hits never reach it.
                if (shipOnly)
                {
                    if (!ShipCollision(collision))
                        return;
                }

                foreach (ContactPoint contact in collision.contacts)
                {
                    GameObject newObject = Instantiate(spawnOnCollide, contact.point, Quaternion.LookRotation(contact.normal)) as GameObject;
                    newObject.hideFlags = HideFlags.HideInInspector;
                    newObject.transform.parent = transform;
                }
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (allowSpawnFriction)
        {
            // The permit is spent before any filter runs, so a stay call rejected by shipOnly, a
            // missing prefab or low speed still closes it until FixedUpdate reopens it.
            allowSpawnFriction = false;

            if (shipOnly)
            {
                if (!ShipCollision(collision))
                    return;
            }

            if (spawnOnFriction != null)
            {
                if (collision.relativeVelocity.magnitude >= grindVelocityThreshold)
                {
                    foreach (ContactPoint contact in collision.contacts)
                    {
                        GameObject newObject = Instantiate(spawnOnFriction, contact.point, Quaternion.LookRotation(contact.normal)) as GameObject;
                        // Friction effects are also kept out of the hierarchy and the saved scene,
                        // while impact effects are only hidden from the inspector.
                        newObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.DontSave | HideFlags.NotEditable;
                        newObject.transform.parent = transform;
                    }
                }
            }
        }
    }
}
