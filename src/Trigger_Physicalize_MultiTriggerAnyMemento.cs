/*
 * Keeps copies of the Trigger_Physicalize_MultiTriggerAny target and trigger object arrays.
 * SaveMemento allocates new arrays sized to the component's arrays and copies each element.
 * LoadMemento writes the saved elements back into the component's existing arrays and leaves the
 * array objects themselves in place.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Trigger Physicalize Multi-Trigger Any")]
[RequireComponent(typeof(Trigger_Physicalize_MultiTriggerAny))]
public class Trigger_Physicalize_MultiTriggerAnyMemento : Memento
{
	Trigger_Physicalize_MultiTriggerAny target;
	
	// data
	GameObject[] TargetObjects;
	GameObject[] TriggerObjects;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_Physicalize_MultiTriggerAny)) as Trigger_Physicalize_MultiTriggerAny;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		
		// These loops iterate over the component's array lengths, so each saved array must be at
		// least as long as the live one or the indexing throws.
		for(int i = 0; i < target.TargetObjects.Length; ++i)
		{
			target.TargetObjects[i] = TargetObjects[i];
		}
		for(int i = 0; i < target.TriggerObjects.Length; ++i)
		{
			target.TriggerObjects[i] = TriggerObjects[i];
		}
	}

	public override void SaveMemento() {
		TargetObjects = new GameObject[target.TargetObjects.Length];
		for(int i = 0; i < target.TargetObjects.Length; ++i)
		{
			TargetObjects[i] = target.TargetObjects[i];
		}
		TriggerObjects = new GameObject[target.TriggerObjects.Length];
		for(int i = 0; i < target.TriggerObjects.Length; ++i)
		{
			TriggerObjects[i] = target.TriggerObjects[i];
		}
		base.SaveMemento();
	}
}
