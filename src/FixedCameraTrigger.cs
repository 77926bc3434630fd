using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Triggers/Fixed Camera")]
public class FixedCameraTrigger : MonoBehaviour
{
	// The trigger whose ghost camera shows the level while the ship is inside it, or null.
	public static FixedCameraTrigger Current;

	public Camera ghostCamera;

	private List<Collider> shipColliders = new List<Collider>();
	private Camera mainCamera;

	void OnTriggerEnter(Collider other)
	{
		if (other.attachedRigidbody == null || other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) == null || shipColliders.Contains(other))
		{
			return;
		}

		shipColliders.Add(other);
		if (shipColliders.Count == 1)
		{
			// The main camera is switched off, so the ghost camera is the one that renders.
			mainCamera = Camera.main;
			if (mainCamera != null)
			{
				mainCamera.enabled = false;
			}
			ghostCamera.enabled = true;
			Current = this;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (shipColliders.Remove(other) && shipColliders.Count == 0)
		{
			Release();
		}
	}

	void OnDestroy()
	{
		if (Current == this)
		{
			Current = null;
		}
	}

	void Release()
	{
		ghostCamera.enabled = false;
		if (mainCamera != null)
		{
			mainCamera.enabled = true;
		}
		if (Current == this)
		{
			Current = null;
		}
	}
}
