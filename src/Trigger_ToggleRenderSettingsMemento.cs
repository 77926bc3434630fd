/*
 * Snapshots the fog and ambient-light fade state of the sibling Trigger_ToggleRenderSettings and
 * writes it back on load. Awake looks up the target before handing on to the base class.
 * SaveMemento copies the fields before the base save runs, and LoadMemento runs the base load
 * before restoring them.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_ToggleRenderSettings))]
[AddComponentMenu("Persistency/Memento/Trigger Toggle Render Settings Memento")]
public class Trigger_ToggleRenderSettingsMemento : Memento {
  private Trigger_ToggleRenderSettings target;
  private Color NewFogColor;
  private Color OldFogColor;
  private Color CurrentFogColor;
  private Color NewAmbientLightColor;
  private Color OldAmbientLightColor;
  private Color CurrentAmbientLightColor;
  private bool DoFade;
  private float FadeCounter;
  private float FadeSpeed;

  public override void Awake () {
    // RequireComponent keeps a Trigger_ToggleRenderSettings on this object, which this lookup
    // relies on.
    target = GetComponent(typeof(Trigger_ToggleRenderSettings)) as Trigger_ToggleRenderSettings;

    base.Awake();
  }
  public override void Start () {
    base.Start();
  }
  public override void LoadMemento () {
    base.LoadMemento();

    target.NewFogColor = NewFogColor;
    target.OldFogColor = OldFogColor;
    target.CurrentFogColor = CurrentFogColor;
    target.NewAmbientLightColor = NewAmbientLightColor;
    target.OldAmbientLightColor = OldAmbientLightColor;
    target.CurrentAmbientLightColor = CurrentAmbientLightColor;
    target.DoFade = DoFade;
    target.FadeCounter = FadeCounter;
    target.FadeSpeed = FadeSpeed;
  }

  public override void SaveMemento () {
    // Colors, flags and floats are value types, so this snapshot does not follow later changes on
    // the target and can be loaded repeatedly.
    NewFogColor = target.NewFogColor;
    OldFogColor = target.OldFogColor;
    CurrentFogColor = target.CurrentFogColor;
    NewAmbientLightColor = target.NewAmbientLightColor;
    OldAmbientLightColor = target.OldAmbientLightColor;
    CurrentAmbientLightColor = target.CurrentAmbientLightColor;
    DoFade = target.DoFade;
    FadeCounter = target.FadeCounter;
    FadeSpeed = target.FadeSpeed;

    base.SaveMemento();
  }
}
