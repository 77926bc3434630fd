using UnityEngine;

/// <summary>
/// Marks the objects of the SnapMarker prefab that ShipCabinPart shows for each snap direction in
/// the editor, so they can be found and cleared.
/// </summary>
public class SnapMarker : MonoBehaviour
{
}
