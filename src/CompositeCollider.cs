/*
 * At Start, a CompositeCollider adds a CompositeColliderChild forwarder to the objects below it
 * and configures each new forwarder from its own four flags. That lets physics events raised on
 * child colliders reach the parents above them.
 */
using UnityEngine;

[AddComponentMenu("Core/Composite Collider")]
public class CompositeCollider : MonoBehaviour
{
	public bool recursive = true;
	public bool sendAsCollider = true;
	public bool sendTriggerEvents = true;
	public bool sendCollisionEvents = true;

	public static void AddCompositeColliderChildren(Transform transform, bool sendTriggerEvents, bool sendCollisionEvents, bool sendAsCollider, bool recursively)
	{
		int childCount = transform.GetChildCount();
		
		// Only direct children are visited here, and deeper levels are reached by the recursive
		// call below.
		for(int i = 0; i < childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			if(child.gameObject.GetComponent(typeof(CompositeCollider)) != null)
			{
				// A child that has its own CompositeCollider is skipped along with its whole
				// subtree, because the continue also bypasses the recursion, so that collider
				// configures its own branch.
				continue;
			}
			
			if(child.gameObject.GetComponent(typeof(CompositeColliderChild)) == null)											
			{
				CompositeColliderChild forwarder = child.gameObject.AddComponent(typeof(CompositeColliderChild)) as CompositeColliderChild;
				
				// The two send modes are always set as opposites. A new forwarder either relays
				// the raw event names or relays OnChild* names, never both.
				forwarder.SendAsChild = !sendAsCollider;
				forwarder.SendAsCollider = sendAsCollider;
				
				forwarder.EnableCollisionEvents = sendCollisionEvents;
				forwarder.EnableTriggerEvents = sendTriggerEvents;
			}

			// Recursion also runs for children that already had a forwarder, so their descendants
			// still get one.
			if(recursively)
			{
				AddCompositeColliderChildren(child, sendTriggerEvents, sendCollisionEvents, sendAsCollider, true);
			}
		}
	}

	void Start()
	{
		AddCompositeColliderChildren(transform, sendTriggerEvents, sendCollisionEvents, sendAsCollider, recursive);
	}
}
