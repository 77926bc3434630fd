using UnityEngine;

/// <summary>
/// Picks between a forward and a reverse sound and scales its volume by the body's speed; the
/// unused sound is muted and paused each frame.
/// </summary>
[AddComponentMenu("Audio/Velocity To Volume (Reverse Support)")]
public class VelocityToVolumeRev : MonoBehaviour {
    public enum VelocityMode {
        Angular,
        Linear
    }
    public Sound audioSource;
    public Sound audioSourceReverse;
	public float minVolume = 0;
	public float maxVolume = 1;
	public float minVelocity = 0;
	public float maxVelocity = 5;
    public VelocityMode mode = VelocityMode.Linear;
    /// <summary>
    /// Velocity with a positive dot product against this axis counts as reverse, so the default
    /// treats downward motion as reverse.
    /// </summary>
    public Vector3 forwardAxis = Vector3.down;
    public Rigidbody body;

    private void Start() {
        // Auto-detect audio source
		if (audioSource == null) {
            audioSource = GetComponent(typeof(Sound)) as Sound;
        }
        
        // Auto-detect rigidbody
        if (body == null) {
            // Uses the legacy rigidbody shortcut; no fallback exists, so Update needs a body on
            // this object or one assigned.
            body = rigidbody;
        }
    }
    
	private void Update () {
        // Determine input velocity
        float velocity;

        if (mode == VelocityMode.Angular) {
            velocity = body.angularVelocity.magnitude;
        } else {
            velocity = body.velocity.magnitude;
        }

        // If the velocity points along the forward axis, we assume the rigidbody is moving in reverse 
        // and we switch the active audio source to the reverse audio source.
        bool reverse = false;

        // Angular mode never reports reverse, so it always uses the forward sound.
        if (mode == VelocityMode.Linear) {
            reverse = Vector3.Dot(forwardAxis, body.velocity) > 0;
        }

        Sound source;

        if (reverse) {
            // Forward audio source.
            audioSource.Volume = 0;
            audioSource.AudioSource.Pause();

            // Reverse audio source.
            source = audioSourceReverse;


        } else {
            // Reverse audio source.
            audioSourceReverse.Volume = 0;
            audioSourceReverse.AudioSource.Pause();

            // Forward audio source.
            source = audioSource;
        }


        // Calculate volume and update audio source
        if (velocity >= minVelocity) {
            // Maps speed into 0..1 between min and max velocity, e.g. min 0, max 5, speed 2 gives
            // 0.4. Equal min and max divides by zero.
            float		lerp = Mathf.Clamp01((velocity - minVelocity) / (maxVelocity - minVelocity));
            // With the defaults, a speed of 2 gives volume 0.4; speeds above maxVelocity stay at
            // maxVolume.
            float		volume = Mathf.Lerp(minVolume, maxVolume, lerp);

            // Update and play the selected audio source
            source.Volume = volume;

            // If the selected sound source is not playing. Play it.
            if (!source.AudioSource.isPlaying) {
                // Play is only called when not already playing, so a running loop is not restarted
                // every frame.
                source.AudioSource.Play();
            }
        } else {
            // The body has stopped. Just pause the audio source if it is playing.
            source.Volume = 0;
            source.AudioSource.Pause();
        }
	}
}
