/*
 * Gives a float width and height pair two forms: a serializable class for inspector data and a
 * value struct. Either a UnitySize or a Rect converts implicitly to the struct.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitySize
{
	public float Width;
	public float Height;

	/// <summary>
	/// Converting a null UnitySize throws, because its fields are read without a check.
	/// </summary>
	public static implicit operator Size(UnitySize source)
	{
		return new Size(source.Width, source.Height);
	}
}

public struct Size
{
	public float Width;
	public float Height;
	
	public Size(float width, float height)
	{
		Width = width;
		Height = height;
	}

	public Size(Rect rect)
	{
		Width = rect.width;
		Height = rect.height;
	}
	
	/// <summary>
	/// zero and one build a new value on every access.
	/// </summary>
	public static Size zero
	{
		get
		{
			return new Size(0, 0);
		}
	}
	
	public static Size one
	{
		get
		{
			return new Size(1,1);
		}
	}
	public static implicit operator Size(Rect source)
	{
		return new Size(source);
	}
}
