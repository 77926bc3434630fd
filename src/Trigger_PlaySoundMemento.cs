/*
 * Copies Trigger_PlaySound's audio source, trigger object, play-once setting and soundPlayed flag
 * out on save and back on load. Whether the sound has already played therefore follows the
 * snapshot.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_PlaySound))]
[AddComponentMenu("Persistency/Memento/Trigger Play Sound Memento")]
public class Trigger_PlaySoundMemento : Memento
{
	Trigger_PlaySound target;
	
	// data
	AudioSource Source;
	GameObject TriggerObject;
	bool playOnce;
	/// <summary>
	/// This is restored along with playOnce as a plain field copy; this class never calls anything
	/// on the AudioSource.
	/// </summary>
	bool soundPlayed;
	
	public override void Awake() {
		target = GetComponent(typeof(Trigger_PlaySound)) as Trigger_PlaySound;
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	
	public override void LoadMemento() {
		base.LoadMemento();
		target.Source = Source;
		target.TriggerObject = TriggerObject;
		target.playOnce = playOnce;
		target.soundPlayed = soundPlayed;
	}

	public override void SaveMemento() {
		Source = target.Source;
		TriggerObject = target.TriggerObject;
		playOnce = target.playOnce;
		soundPlayed = target.soundPlayed;
		base.SaveMemento();
	}
}
