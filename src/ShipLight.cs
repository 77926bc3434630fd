/*
 * Combines intensities reported per component into one light: each SetLight call stores or
 * overwrites that caller's level, and every Update sums all stored levels, disabling the light
 * when the sum is zero.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ShipLight : MonoBehaviour {
	static ShipLight instance;
	float TotalIntensity = 0;
	Dictionary<Component, float> RocketLevels = new Dictionary<Component, float>();

	public static ShipLight Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		// Singleton pattern
		if (instance == null) {
			// Only the first ShipLight to wake becomes Instance; later ones are never registered.
			instance = this;
		}
	}
	
	void Update() {
		TotalIntensity = 0;

		foreach (KeyValuePair<Component, float> kvp in RocketLevels) {
			TotalIntensity += kvp.Value;
		}

		if(TotalIntensity == 0)	{
			light.enabled = false;
		} else {
			light.enabled = true;
			light.intensity = TotalIntensity;
		}
	}

	public void SetLight(Component rocketID, float intensity) {
		if(!RocketLevels.ContainsKey(rocketID))	{
			RocketLevels.Add(rocketID, intensity);
		} else {
			RocketLevels[rocketID] = intensity;
		}
	}
}
