using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("Triggers/Light Triggered By Fire")]
public class LightTriggerByFire : MonoBehaviour {
		public ParticleEmitter emitterToTrigger;
		public Light lightToTrigger;
		internal float wakeup=0.0f;
		// The intensity the light was given in the scene, which the fade-in ends on.
		float intensity;
		public bool StartsLit=false;
		
		void Awake() {
				intensity = lightToTrigger.intensity;
				if(this.StartsLit){
						this.LightsOn();
				}
				else{
						// The unlit start needs an AudioSource on this object, so that the sound
						// waits for ignition.
						audio.playOnAwake = false;
						audio.Stop();
						lightToTrigger.enabled= false;
						if(this.emitterToTrigger!= null)
								emitterToTrigger.emit = false;
				}
		}
	
		void OnParticleCollision(GameObject other) {
				// Lights up only once, on the first particle hit from an object tagged "Rocket"
				// while the light is off.
				if ( ! this.lightToTrigger.enabled)
						if(other.tag == "Rocket")
								LightsOn();
		}
		
		void LightsOn() {
				if(this.emitterToTrigger!= null)
						emitterToTrigger.emit = true;
				this.lightToTrigger.enabled = true;
				// Scales the scene's intensity by wakeup, which starts at 0, so the light comes on
				// dark and then fades in.
				lightToTrigger.intensity = Mathf.Lerp(0.0f, intensity, wakeup);
				audio.Play();
		}
		
		void LateUpdate() {
				// Each frame the rising wakeup factor scales the scene's intensity until it reaches
				// 1; after roughly one second of frames the light is at full intensity.
				if (this.lightToTrigger.enabled && wakeup < 1.0f) {
						wakeup = wakeup + (Time.deltaTime);
						lightToTrigger.intensity = Mathf.Lerp(0.0f, intensity, wakeup);
				}
		}
}
