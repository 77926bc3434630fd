using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point on a cell's edge (middle or corner) shared by the two cells it joins. Each corner has
/// two points, one per diagonal, connected to each other: a link through one blocks the other,
/// because the two diagonals would cross.
/// </summary>
public class CellSnapPoint
{
	public readonly bool Alternate;
	public readonly List<ShipModuleSB> Users = new List<ShipModuleSB>();

	private CellSnapPoint crossing;

	public CellSnapPoint(bool alternate)
	{
		Alternate = alternate;
	}

	public bool IsLinked
	{
		get { return Users.Count >= 2; }
	}

	/// <summary>
	/// A module snapping here would make a link (the other side already uses this point) that
	/// crosses a link through the connected point.
	/// </summary>
	public bool IsBlocked
	{
		get { return Users.Count == 1 && crossing != null && crossing.IsLinked; }
	}

	public static void Connect(CellSnapPoint a, CellSnapPoint b)
	{
		a.crossing = b;
		b.crossing = a;
	}

	public static SnapDirection Flip(SnapDirection direction)
	{
		return (SnapDirection)(((int)direction + 4) % 8);
	}
}
