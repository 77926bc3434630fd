using UnityEngine;

/// <summary>
/// Saves a Trigger_Tutorial's settings and counters, and whether it was the shared
/// Trigger_Tutorial.current.
/// </summary>
[RequireComponent (typeof(Trigger_Tutorial))]
[AddComponentMenu ("Persistency/Memento/Trigger Tutorial Memento")]
public class Trigger_TutorialMemento : Memento {
  // Various settings
  string message;
  float width;
  float height;
  float xOffset;
  float yOffset;
  GUIStyle style;
  Trigger_Tutorial current;
  GarlavexCenterWidgets center;
  GarlavexColor background;
  float timer;
  ValueTransformer tContainer;
  bool useOnlyOnce;
  bool isUsed;
  int counter;
  internal Trigger_Tutorial target;

  public override void Awake () {
    target = GetComponent(typeof(Trigger_Tutorial)) as Trigger_Tutorial;

    base.Awake();
  }

  public override void Start () {
    base.Start();
  }

  public override void LoadMemento () {
    base.LoadMemento();
    target.message = message;
    target.width = width;
    target.height = height;
    target.xOffset = xOffset;
    target.yOffset = yOffset;
    target.style = style;
    target.center = center;
    target.background = background;
    target.timer = timer;
    target.tContainer = tContainer;
    target.useOnlyOnce = useOnlyOnce;
    target.isUsed = isUsed;
    target.counter = counter;
    // current stays null unless this trigger was the active one at the last save, so only that
    // memento writes the static field back.
    if (current != null) {
      Trigger_Tutorial.current = current;
    }
  }

  public override void SaveMemento () {
    message = target.message;
    width = target.width;
    height = target.height;
    xOffset = target.xOffset;
    yOffset = target.yOffset;
    style = target.style;
    center = target.center;
    background = target.background;
    timer = target.timer; 
    tContainer = target.tContainer;
    useOnlyOnce = target.useOnlyOnce;
    isUsed = target.isUsed;
    counter = target.counter;
    // Saved only when this trigger is active; otherwise an earlier saved value is cleared.
    current = null;
    if (Trigger_Tutorial.current == target) {
      current = Trigger_Tutorial.current;
    }

    base.SaveMemento();
  }
}
