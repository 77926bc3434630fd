/*
 * Holds the silver and gold time thresholds for each level, with each entry turned into a
 * TimeSpan.
 */
using System;
using UnityEngine;

public class TimeTable : ScriptableObject
{
	public TimeEntry[] Silver = new TimeEntry[Profiles.TotalLevelCount];
	public TimeEntry[] Gold = new TimeEntry[Profiles.TotalLevelCount];
}

[Serializable]
public class TimeEntry
{
	public int Minutes = 59;
	public int Seconds = 59;
	public int Hundreths = 99;

	public TimeSpan ToTimeSpan()
	{
		// Hundredths become milliseconds, so the default 59:59.99 gives 59 minutes, 59 seconds and
		// 990 ms.
		return new TimeSpan(0, 0, Minutes, Seconds, Hundreths * 10);
	}
}
