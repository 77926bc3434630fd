/*
 * Copies Trigger_ShowLargeText's GUIText reference and its enter and exit flags out on save and
 * back on load. The base load runs first and the base save runs last.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_ShowLargeText))]
[AddComponentMenu("Persistency/Memento/Trigge Show Large Text")]
public class Trigger_ShowLargeTextMemento : Memento
{
	Trigger_ShowLargeText target;
	
	// data
	GUIText gText;
	bool enter;
	bool exit;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_ShowLargeText)) as Trigger_ShowLargeText;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.gText = gText;
		target.enter = enter;
		target.exit = exit;
	}

	public override void SaveMemento() {
		gText = target.gText;
		enter = target.enter;
		exit = target.exit;
		base.SaveMemento();
	}
}
