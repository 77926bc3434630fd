using UnityEngine;

/// <summary>
/// Identifies a ship and holds data about it. Uses public fields only, because editor can't handle properties.
/// </summary>
[AddComponentMenu("Core/Ship Identifier")]
public class ShipIdentifier : MonoBehaviour
{
    /// <summary>
    /// The Blueprint used when building the ship. 
    /// </summary>
    [HideInInspector]
    public ShipBlueprint Blueprint;
    /// <summary>
    /// The camera that is following this ship (if any)
    /// </summary>
    [HideInInspector]
    public SmoothCameraFollow FollowingCamera;

    /// <summary>
    /// Offset to be used
    /// </summary>
    [HideInInspector]
    public float OffsetY;
}
