using UnityEngine;

/// <summary>
/// A line list: each pair of vertices is one segment.
/// </summary>
public class Line
{
	public Vector3[] Vertices;
}
