using UnityEngine;

/// <summary>
/// A pod in a level where the ship is rebuilt in the ship builder. ConstructShip spawns the new
/// ship at the pod.
/// </summary>
public class RepairPod : MonoBehaviour
{
	/// <summary>
	/// Set when the ship builder used this frame's exit key, so the pause menu ignores it; cleared
	/// at the end of the frame.
	/// </summary>
	public static bool ConsumedInput;

	public void ConstructShip(ShipBlueprint blueprint, SmoothCameraFollow followingCamera)
	{
		MessageListener.Broadcast("RepairPod_CreatingShip", null);
		var ship = ShipAssembler.CreateShip(blueprint, transform.position);
		ship.FollowingCamera = followingCamera;
		if (followingCamera != null)
		{
			followingCamera.target = ship.transform;
		}
	}

	private void LateUpdate()
	{
		ConsumedInput = false;
	}
}
