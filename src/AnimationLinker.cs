using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------
// Allows animations to refer to objects by names rather than 
// indexes, so that art can move pieces around without 
// requiring code changes.
//
// Only supports UnityEngine.Object types.
//-----------------------------------------------------------------
[System.Serializable]
public class AnimationLinker
{
	[System.Serializable]
	public class AnimationLinkerData
	{
		public string Name;
		public Object  Data;
	};
	public List<AnimationLinkerData> Links;

	public Object GetObject(float index)
	{
		// Adding 0.5 and casting rounds to the nearest index for non-negative values, so 1.4 gives
		// 1 and 1.6 gives 2. An animated float can therefore select a link.
		int roundedIndex = (int)(index + 0.5f);
		return Links[roundedIndex].Data;
	}

	/// <summary>
	/// The search name is stored in a field because the Find predicate takes only the element.
	/// Overlapping calls would share this one field.
	/// </summary>
	string findName;
	public Object GetObject(string objectName)
	{
		findName = objectName;
		AnimationLinkerData data = Links.Find(MatchingObject);
		// If no link has the name, Find returns null and reading Data throws.
		return data.Data;
	}

	bool MatchingObject(AnimationLinkerData data)
	{
		return findName == data.Name;
	}
}
