/*
 * Relays its Rigidbody's collision enter and stay events, as OnChildCollision messages, to
 * components on this object and its children; objects with no receiver are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Miscellaneous/CompositeCollisionEffect")]
public class CompositeCollisionEffect : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        BroadcastMessage("OnChildCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
    }

    void OnCollisionStay(Collision collision)
    {
        BroadcastMessage("OnChildCollisionStay", collision, SendMessageOptions.DontRequireReceiver);
    }
}
