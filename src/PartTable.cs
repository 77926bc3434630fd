/*
 * Editor asset holding one integer per level, with the array sized from Profiles.TotalLevelCount
 * when the object is created.
 */
using UnityEngine;

public class PartTable : ScriptableObject
{
	public int[] PartsInLevel = new int[Profiles.TotalLevelCount];
}
