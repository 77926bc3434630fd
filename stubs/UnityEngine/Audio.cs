// Part of the stand-in for the Unity engine: AudioSource and AudioClip (no sound is made; play state follows Time.time).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]
[assembly: InternalsVisibleTo("Host")]

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip() { }

		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		// Clips given to PlayOneShot, in order (not Unity API; read by tests).
		internal List<AudioClip> playedOneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float rolloffFactor { get; set; } = 1;

		// Playing from Play until Stop or Pause, or until the clip's length has passed when not looping.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }

		public void Play() { playing = true; startedAt = Time.time; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			playedOneShots.Add(clip);
		}
	}
}
