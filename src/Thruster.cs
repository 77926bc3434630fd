using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Ship/Thruster")]
[RequireComponent (typeof (ShipModule))]
public class Thruster : MonoBehaviour {
	//*** ------------------------------- ***//
	//*** Full parameter list for Thruster ***//

	public ParticleEmitter emitter;	//Gets jet emitter
	public float Strength = 50;	//Strength of thruster
	private GameObject Ship;	//Ship object for transform
	private float Wakeup;	//Wakeup time for increasing rocket levels
	private float Sleep;	//Sleep time for decreasing rocket levels
	private float Light;   //Light intensity
	private string oldKeyBinding = string.Empty;
	
	/// <summary>
	/// Shared by every thruster: while set, no thruster applies force or updates its jet, sound or
	/// light.
	/// </summary>
	public static bool Disabled;
	
	Quaternion offsetRotation;

	float StartVolume;
	bool Fading;
	
	bool pressing;

	//*** ------------------------------- ***//
	void Start () {
		StartVolume = audio.volume;

		if(emitter == null) {							//If special emitter is null
			Transform emit = transform.FindChild("Jet");	//Look for standard jet emitter
			if(emit != null) {
				emitter = emit.particleEmitter;				//Gets jet particle emitter
			}
		}
		ShipModule shipModule = gameObject.GetComponent(typeof(ShipModule)) as ShipModule;
		// A binding already set on this component is kept; the module's binding is used only when
		// none was set.
		if (oldKeyBinding == string.Empty)
			oldKeyBinding = shipModule.OldKeyBinding;
		offsetRotation = shipModule.OffsetRotation;
		// Turns the jet to match the module's mounting offset so particles leave along the thrust
		// direction.
		if(emitter != null) {
			emitter.transform.rotation *= offsetRotation;
		}

		Ship = transform.parent != null ? transform.parent.gameObject : gameObject;	//Gets ship object

		if(Ship == gameObject) {								//If ship is itself
			throw new System.Exception ("A thruster must be a child to another object");	//Throw error
		}
	}
	
	void Update() {
		// Key is sampled in Update because FixedUpdate can skip or repeat frames and miss input;
		// physics reads the stored flag.
		pressing = Input.GetKey(oldKeyBinding);
	}
	
	void FixedUpdate () {
		if(Disabled) {
			return;
		}
		Vector3 force = CalcForce();
		AddForce(force);
	}

	Vector3 CalcForce()
	{			
		if (pressing) {
			// Thrust points along the module's rotated up axis, scaled by Strength, in world
			// space.
			return transform.TransformDirection(offsetRotation * Vector3.up * Strength);
		} else {
			return Vector3.zero;
		}
	}

	void AddForce (Vector3 force) {
		if(emitter != null) {								//If thruster has emitter
			if(force.magnitude > 0) {							//If it receives force
				emitter.emit = true;						//Emit from Jet particles

				if (!audio.isPlaying) {
					audio.volume = StartVolume * Sound.SoundVolume;
					audio.Play();
				}
				
				// Wakeup grows each step, so the lerp factor reaches 1 after about one second of
				// held thrust and the light sits at full level; Sleep does the same in reverse.
				Light = Mathf.Lerp(Light, 1, Wakeup);		//Light intensity for thruster stacking
				Wakeup += Time.deltaTime;					//Add time to wakeup
				Sleep = 0;									//Sleep = 0

			} else {											//No force was given
				emitter.emit = false;						//Stop emitting from Jet Particles

				// Fading stops a second fade coroutine from starting while one is still running.
				if (audio.isPlaying && !Fading) {
					StartCoroutine(FadeSound());
				}

				Light = Mathf.Lerp(Light, 0, Sleep);			//Calculates lowering light-intensity
				Sleep += Time.deltaTime;					//Adds deltatime to sleep
				Wakeup = 0;									//Wakeup = 0

			}
			ShipLight.Instance.SetLight(this, Light);
		}
		//Adds force in direction
		transform.parent.rigidbody.AddForceAtPosition(force, transform.position);
	}

	IEnumerator FadeSound() {
		Fading = true;
		// Fades volume to zero over 0.1 seconds before stopping, then Play restores the start
		// volume on the next burn.
		yield return StartCoroutine(CoHelper.LerpMember(audio.volume, 0.0f, 0.1f, audio, "volume"));
		audio.Stop();
		Fading = false;
	}
}
