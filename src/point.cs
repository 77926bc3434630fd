/*
 * Defines an integer grid coordinate with value equality, vector-style arithmetic and a lookup
 * from the eight snap directions to unit steps, plus a serializable class whose public x and y
 * convert implicitly into it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UnityPoint
{
	public int x;
	public int y;
	
	/// <summary>
	/// Copies x and y into a new Point; a null source throws NullReferenceException on the member
	/// access.
	/// </summary>
	public static implicit operator Point(UnityPoint source)
	{
		return new Point(source.x, source.y);
	}
}

// Small struct for storing offsets and other grid things.
public struct Point 
{	
	public int x;
	public int y;
	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public Point(Point point)
	{
		x = point.x;
		y = point.y;
	}
	
	/// <summary>
	/// The casts truncate toward zero, so (2.7, -1.7) becomes (2, -1).
	/// </summary>
	public Point(Vector2 position)
	{
		x = (int)position.x;
		y = (int)position.y;
	}
	
	/// <summary>
	/// The z component is dropped.
	/// </summary>
	public Point(Vector3 position)
	{
		x = (int)position.x;
		y = (int)position.y;
	}
	
	public static Point zero
	{
		get { return new Point(0, 0); }
	}
	
	public override bool Equals (object obj)
	{
		return this == (Point)obj;	
	}
	
	public override int GetHashCode ()
	{
		return x.GetHashCode();	
	}
	
	public override string ToString ()
	{
		return "(" + x + ", " + y + ")";
	}
	
	/// <summary>
	/// Steps run counterclockwise from Right with y pointing up, so TopRight is (1, 1) and
	/// BottomLeft is (-1, -1); any other enum value throws.
	/// </summary>
	public static Point GetOffset(SnapDirection direction)
	{
		switch(direction)
		{
		case SnapDirection.Right: return new Point(1, 0);
		case SnapDirection.TopRight: return new Point(1, 1);
		case SnapDirection.Top: return new Point(0, 1);
		case SnapDirection.TopLeft: return new Point(-1, 1);
		case SnapDirection.Left: return new Point(-1, 0);
		case SnapDirection.BottomLeft: return new Point(-1, -1);
		case SnapDirection.Bottom: return new Point(0, -1);
		case SnapDirection.BottomRight: return new Point(1, -1);
		default: throw new ArgumentException("Invalid enum value");
		}	
	}
	
	/// <summary>
	/// Both coordinates must match; != and Equals are built on this operator.
	/// </summary>
	public static bool operator == (Point lhs, Point rhs)
	{
		return lhs.x == rhs.x && lhs.y == rhs.y;
	}
	
	public static bool operator != (Point lhs, Point rhs)
	{
		return !(lhs == rhs);	
	}
	
	public static Point operator + (Point lhs, Point rhs)
	{
		return new Point(lhs.x + rhs.x, lhs.y + rhs.y);
	}
	
	public static Point operator - (Point lhs, Point rhs)
	{
		return new Point(lhs.x - rhs.x, lhs.y - rhs.y);
	}
	
	public static Point operator * (Point lhs, int scalar)
	{
		return new Point(lhs.x * scalar, lhs.y * scalar);
	}
	
	public static Point operator * (int scalar, Point rhs)
	{
		return new Point(rhs.x * scalar, rhs.y * scalar);
	}
	
	/// <summary>
	/// Integer division truncates toward zero: (-3, 5) / 2 gives (-1, 2), and a scalar of 0 throws
	/// DivideByZeroException.
	/// </summary>
	public static Point operator / (Point lhs, int scalar)
	{
		return new Point(lhs.x / scalar, lhs.y / scalar);
	}
}
