/*
 * Saves and restores the TriggerObject reference of the sibling Trigger_UnLock2D; the copy happens
 * before the base save, and the restore after the base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger UnLock2D Memento")]
[RequireComponent (typeof (Trigger_UnLock2D))]
public class Trigger_UnLock2DMemento : Memento {
  private Trigger_UnLock2D target;
  private GameObject TriggerObject;
  
  public override void Awake () {
    target = GetComponent(typeof(Trigger_UnLock2D)) as Trigger_UnLock2D;

    base.Awake();
  }
  public override void Start () {
    base.Start();
  }
  public override void LoadMemento () {
    base.LoadMemento();

    target.TriggerObject = TriggerObject;
  }
  public override void SaveMemento () {
    TriggerObject = target.TriggerObject;

    base.SaveMemento();
  }
}
