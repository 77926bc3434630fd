/*
 * Saves a WindArea's strength, world-space flag and particle flag; on load it clears the area's
 * blockers and cycles its object's active state before restoring those values.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/WindArea Memento")]
[RequireComponent (typeof (WindArea))]
public class WindAreaMemento : Memento {
  private WindArea target;
  private Vector3 mementoStrength;
  private bool mementoWorldSpace;
  private bool mementoUpdateParticles;

  public override void Awake () {
    target = GetComponent(typeof(WindArea)) as WindArea;

    base.Awake();
  }

  public override void LoadMemento () {
    base.LoadMemento();

    target.blockers.Clear();
    // Two inversions leave the object as it was, but it passes through the opposite state on the
    // way, e.g. an active object goes off and back on.
    target.gameObject.active = !target.gameObject.active;
    target.gameObject.active = !target.gameObject.active;

    target.strength = mementoStrength;
    target.useWorldSpace = mementoWorldSpace;
    target.updateParticles = mementoUpdateParticles;
  }

  public override void SaveMemento () {
    mementoStrength = target.strength;
    mementoWorldSpace = target.useWorldSpace;
    mementoUpdateParticles = target.updateParticles;

    base.SaveMemento();
  }
}
