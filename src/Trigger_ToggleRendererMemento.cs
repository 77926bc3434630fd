/*
 * Snapshots the object list and enter/exit flags of the sibling Trigger_ToggleRenderer and writes
 * them back on load, copying before the base save and restoring after the base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Toggle Renderer Memento")]
[RequireComponent (typeof (Trigger_ToggleRenderer))]
public class Trigger_ToggleRendererMemento : Memento {
  private Trigger_ToggleRenderer target;
  private GameObject[] targetObjects;
  private bool activateOnEnter;
  private bool deactvateOnExit;

  public override void Awake () {
    target = GetComponent(typeof(Trigger_ToggleRenderer)) as Trigger_ToggleRenderer;

    base.Awake();
  }
  public override void Start () {
    base.Start();
  }
  public override void LoadMemento () {
    base.LoadMemento();

    // Elements are written into the target's existing array rather than replacing it, so any other
    // holder of that array sees the restored objects.
    for (int i = 0; i < target.targetObjects.Length; i++) {
      target.targetObjects[i] = targetObjects[i];
    }
    target.activateOnEnter = activateOnEnter;
    target.deactvateOnExit = deactvateOnExit;
  }

  public override void SaveMemento () {
    activateOnEnter = target.activateOnEnter;
    deactvateOnExit = target.deactvateOnExit;

    // A new array is taken so later element changes on the target do not alter the snapshot; the
    // GameObjects themselves are shared.
    targetObjects = new GameObject[target.targetObjects.Length];
    for (int i = 0; i < target.targetObjects.Length; i++) {
      targetObjects[i] = target.targetObjects[i];
    }

    base.SaveMemento();
  }
}
