/*
 * Snapshots the wind area reference, both wind forces and the collider list of the sibling
 * Trigger_ToggleWindForce, copying before the base save and restoring after the base load.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_ToggleWindForce))]
[AddComponentMenu("Persistency/Memento/Trigger Toggle Wind Force Memento")]
public class Trigger_ToggleWindForceMemento : Memento {
  private Trigger_ToggleWindForce target;
  private WindArea TargetObject;
  private Vector3 NewWindForce;
  private Vector3 oldWindForce;
  private System.Collections.Generic.List<Collider> colliders;

  public override void Awake () {
    target = GetComponent(typeof(Trigger_ToggleWindForce)) as Trigger_ToggleWindForce;

    base.Awake();
  }
  public override void Start () {
    base.Start();
  }
  public override void LoadMemento () {
    base.LoadMemento();

    target.TargetObject = TargetObject;
    target.NewWindForce = NewWindForce;
    target.oldWindForce = oldWindForce;
    // The target gets a fresh list, so colliders it adds or removes during play do not alter the
    // saved list, which can then be loaded again.
    target.colliders = new System.Collections.Generic.List<Collider>(colliders.ToArray());
  }

  public override void SaveMemento () {
    TargetObject = target.TargetObject;
    NewWindForce = target.NewWindForce;
    oldWindForce = target.oldWindForce;
    colliders = new System.Collections.Generic.List<Collider>(target.colliders.ToArray());

    base.SaveMemento();
  }
}
