using UnityEngine;

/// <summary>
/// A pod in a level where the ship is rebuilt in the ship builder. ConstructShip spawns the new
/// ship at the pod.
/// </summary>
public class RepairPod : MonoBehaviour
{
	/// <summary>
	/// Set while the ship builder is open and in the frame it closes, so the pause menu ignores the
	/// keys it uses; ShipBuilder.Update clears it.
	/// </summary>
	public static bool ConsumedInput;

	public ShipBuilder ShipBuilder;
	public ITutorialScript Tutorial;

	// The ship built here starts inside the pod's trigger; it can be rebuilt once it has left.
	private ShipIdentifier builtShip;

	private void OnTriggerEnter(Collider other)
	{
		var ship = other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
		if (ship != null && ship != builtShip && !ShipBuilder.InBuildMode)
		{
			ShipBuilder.EnterBuilderMode(this, ship, Tutorial, ShipBuilder.RenderBackgroundImage(ship.FollowingCamera.camera));
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (builtShip != null && other.attachedRigidbody == builtShip.rigidbody)
		{
			builtShip = null;
		}
	}

	public void ConstructShip(ShipBlueprint blueprint, SmoothCameraFollow followingCamera)
	{
		MessageListener.Broadcast("RepairPod_CreatingShip", null);
		var ship = ShipAssembler.CreateShip(blueprint, transform.position);
		builtShip = ship;
		ship.FollowingCamera = followingCamera;
		if (followingCamera != null)
		{
			followingCamera.target = ship.transform;
		}
	}
}
