/*
 * When disablePhysics is set, Start queues CollisionEffect scripts, Rigidbodies and Colliders on
 * this object and its children for destruction and leaves the objects themselves in place.
 */
using UnityEngine;

public class DisablePhysics : MonoBehaviour
{
    public bool disablePhysics = false;

    public void Start()
    {
        if (disablePhysics)
        {
            CollisionEffect effect;

			// CollisionEffect scripts are queued before the Colliders they require through
			// RequireComponent; Destroy takes effect at the end of the frame, not immediately.
			Component[] childCollisionEffects = GetComponentsInChildren(typeof (CollisionEffect));
            foreach (Component childComponent in childCollisionEffects)
            {
                effect = (CollisionEffect)childComponent;
                Destroy(effect);
            }

            Rigidbody body;

            Component[] childRigidBodies = GetComponentsInChildren(typeof(Rigidbody));
            foreach (Component childComponent in childRigidBodies)
            {
                body = (Rigidbody)childComponent;
                Destroy(body);
            }

            Collider collider;

            Component[] childColliders = GetComponentsInChildren(typeof(Collider));
            foreach (Component childComponent in childColliders)
            {
                collider = (Collider)childComponent;
                Destroy(collider);
            }
        }
    }
}
