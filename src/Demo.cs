/*
 * Maps level IDs to demo level numbers and back: 2↔2, 4↔3 and 8↔4. Any other input returns -1.
 */
using UnityEngine;

public static class Demo
{
	public static readonly bool IsDemo = true;

	public static int ConvertFromLevelID(int levelID)
	{
		switch (levelID)
		{
			case 2: return 2;
			case 4: return 3;
			case 8: return 4;
			default: return -1;
		}
	}

	public static int ConvertToLevelID(int levelID)
	{
		switch (levelID)
		{
			case 2: return 2;
			case 3: return 4;
			case 4: return 8;
			default: return -1;
		}
	}
}
