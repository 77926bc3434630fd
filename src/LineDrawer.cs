using UnityEngine;

/// <summary>
/// Holds line lists (vertex pairs) drawn over the camera it sits on.
/// </summary>
public class LineDrawer : MonoBehaviour
{
	public Line[] Lines;
}
