using UnityEngine;

/// <summary>
/// Creates the ship from the blueprint set for the next level, or from the default one if none has been set.
/// </summary>
[AddComponentMenu("Ship/Automatic Ship Loader")]
[ExecuteInEditMode]
public class AutomaticShipLoader : MonoBehaviour
{
	/// <summary>
	/// Used for setting the ship to load in next level
	/// </summary>
	internal static ShipBlueprint ShipToUseInNextLevel;

	public SmoothCameraFollow MainCamera;

	private void Awake()
	{
		if (Application.isPlaying)
		{
		}
	}

	public ShipIdentifier CreateShip()
	{
		ShipBlueprint bp = ShipToUseInNextLevel;

		// Uses the default ship when no blueprint was chosen, for example after a profile change.
		if (bp == null) //No usable blueprint set.
		{
			bp = ShipBlueprint.LoadDefaultShip();
		}

        ShipIdentifier ship;

		ship = ShipAssembler.CreateShip(bp, new Vector3(transform.position.x, transform.position.y));

		ship.FollowingCamera = MainCamera;

		// Cleared after use so the next level goes back to the default unless a new blueprint is
		// set.
		ShipToUseInNextLevel = null;

        return ship;
	}


	private void Update()
	{
		var pos = transform.position;
		// Drops z to 0 every frame, including in edit mode, so the spawn point stays on the 2D
		// plane.
		transform.position = new Vector3(pos.x, pos.y);
	}
}
