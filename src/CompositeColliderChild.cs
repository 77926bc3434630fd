/*
 * Relays the physics callbacks of the object it sits on to its parent through SendMessage. Each
 * trigger or collision callback first checks its enable flag and that a parent exists. It then can
 * call the matching local OnChild* method, which sends an OnChild* message to the parent, and can
 * also send the original callback name to the parent.
 */
using UnityEngine;

[AddComponentMenu("Core/Composite Collider Child (Runtime)")]
public class CompositeColliderChild : MonoBehaviour
{
	/// <summary>
	/// When true, the parent receives the same message name (OnTriggerEnter and so on), so it
	/// reacts as if it had been hit itself. If the parent also carries a CompositeColliderChild,
	/// that component's one-argument handler receives the message and relays it one level further
	/// up.
	/// </summary>
	public bool SendAsCollider = false;
	public bool EnableTriggerEvents = true;
	public bool EnableCollisionEvents = true;
	/// <summary>
	/// When true, events are relayed under OnChild* names, so the parent can tell relayed hits from
	/// its own. CompositeCollider always sets this to the opposite of SendAsCollider.
	/// </summary>
	public bool SendAsChild = true;

	/// <summary>
	/// Every trigger and collision callback below follows this same shape and differs only in the
	/// message name and in which enable flag it checks.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// The parent check comes first because a root object has nowhere to relay to. Every
		// message is sent with DontRequireReceiver, so a parent that has no handler causes no
		// error.
		if (EnableTriggerEvents && transform.parent != null)
		{
			if(SendAsChild)
			{
				OnChildTriggerEnter(other, this);
			}

			if(SendAsCollider)
			{
				// SendMessage invokes the named method on every MonoBehaviour of the parent's
				// GameObject, passing only the Collider.
				transform.parent.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (EnableTriggerEvents && transform.parent != null)
		{
			if(SendAsChild)
			{
				OnChildTriggerStay(other, this);
			}

			if(SendAsCollider)
			{
				transform.parent.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (EnableTriggerEvents && transform.parent != null)
		{
			if(SendAsChild)
			{
				OnChildTriggerExit(other, this);
			}

			if(SendAsCollider)
			{
				transform.parent.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (EnableCollisionEvents && transform.parent != null)
		{
			if(SendAsChild)
			{			
				OnChildCollisionEnter(other, this);
			}

			if(SendAsCollider)
			{
				transform.parent.SendMessage("OnCollisionEnter", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
		
	void OnCollisionStay(Collision other)
	{
		if (EnableCollisionEvents && transform.parent != null)
		{
			if(SendAsChild)
			{			
				OnChildCollisionStay(other, this);
			}

			if(SendAsCollider)
			{
				transform.parent.SendMessage("OnCollisionStay", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnCollisionExit(Collision other)
	{
		if (EnableCollisionEvents && transform.parent != null)
		{
			if(SendAsChild)
			{			
				OnChildCollisionExit(other, this);
			}

			if(SendAsCollider)
			{
				transform.parent.SendMessage("OnCollisionExit", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// The OnChild* methods check the enable flag and the parent again. The parent's message
	/// carries only the collider or collision; the source argument is not sent on.
	/// </summary>
	void OnChildTriggerEnter(Collider other, CompositeColliderChild source)
	{
		if (EnableTriggerEvents && transform.parent != null)
		{
			transform.parent.SendMessage("OnChildTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnChildTriggerStay(Collider other, CompositeColliderChild source)
	{
		if (EnableTriggerEvents && transform.parent != null)
		{
			transform.parent.SendMessage("OnChildTriggerStay", other, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnChildTriggerExit(Collider other, CompositeColliderChild source)
	{
		if (EnableTriggerEvents && transform.parent != null)
		{
			transform.parent.SendMessage("OnChildTriggerExit", other, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnChildCollisionEnter(Collision other, CompositeColliderChild source)
	{
		if (EnableCollisionEvents && transform.parent != null)
		{
			transform.parent.SendMessage("OnChildCollisionEnter", other, SendMessageOptions.DontRequireReceiver);
		}
	}
		
	void OnChildCollisionStay(Collision other, CompositeColliderChild source)
	{
		if (EnableCollisionEvents && transform.parent != null)
		{
			transform.parent.SendMessage("OnChildCollisionStay", other, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnChildCollisionExit(Collision other, CompositeColliderChild source)
	{
		if (EnableCollisionEvents && transform.parent != null)
		{
			transform.parent.SendMessage("OnChildCollisionExit", other, SendMessageOptions.DontRequireReceiver);
		}
	}

}
