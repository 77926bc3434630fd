/*
 * In demo builds, Start seeds a fresh profile with a fixed set of modules. It sums TotalAvailable
 * over every module Profiles reports. If that sum is at most ten, it passes each listed name to
 * Profiles.ModulePickedUp with an empty Guid; otherwise nothing is granted.
 */
using UnityEngine;
using System;

public class AutoPartDispatcher : MonoBehaviour
{
	/// <summary>
	/// The list is passed through entry by entry, so a name listed several times, such as ModuleJ,
	/// gets one call per listing.
	/// </summary>
	private static readonly string[] autoAssignModules = new string[]
	{
		"Standard:ModuleI",
		"Standard:ModuleJ",		
		"Standard:ModuleY",
		"Standard:RocketSmall",
		"Standard:RocketMedium",
		"Standard:ModuleJ",
		"Standard:ModuleJ",
		"Standard:ModuleV",
		"Standard:ModuleV",
		"Standard:ToolTractorBeamPull",
		"Standard:ModuleI",
		"Standard:ModuleJ",
		"Standard:ModuleL",
		"Standard:ModuleY",
		"Standard:RocketMedium",
	};

	private const int defaultModules = 6;
	private const int modulesOnLevel3 = 4;
	// Use this for initialization
	void Start ()
	{
		if (!Demo.IsDemo)
			return;
		
		var availableModules = Profiles.GetAvailableModules();
		int totalModules = 0;
		foreach (var module in availableModules)
		{
			totalModules += module.TotalAvailable;
		}

		// The threshold is 6 + 4 = 10. A total of 10 grants the list, and a total of 11 skips it.
		if (totalModules <= defaultModules + modulesOnLevel3 )
		{
			foreach (var mod in autoAssignModules)
			{
				Profiles.ModulePickedUp(mod, System.Guid.Empty);
			}
		}
	}
}
