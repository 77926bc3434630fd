/*
 * Saves and restores the physics object, trigger object and ship flag of the sibling
 * Trigger_UnPhysicalize, copying before the base save and restoring after the base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger UnPhysicalize Memento")]
[RequireComponent (typeof (Trigger_UnPhysicalize))]
public class Trigger_UnPhysicalizeMemento : Memento {
  private Trigger_UnPhysicalize target;
  private GameObject PhysicsObject;
  private bool triggerByShip;
  private GameObject triggerObject;
  
  public override void Awake () {
    target = GetComponent(typeof(Trigger_UnPhysicalize)) as Trigger_UnPhysicalize;

    base.Awake();
  }
  public override void Start () {
    base.Start();
  }
  public override void LoadMemento () {
    base.LoadMemento();

    target.PhysicsObject = PhysicsObject;
    target.triggerByShip = triggerByShip;
    target.triggerObject = triggerObject;
  }
  public override void SaveMemento () {
    // Only references and a flag are kept; the referenced objects' own state is not captured here.
    PhysicsObject = target.PhysicsObject;
    triggerByShip = target.triggerByShip;
    triggerObject = target.triggerObject;

    base.SaveMemento();
  }
}
