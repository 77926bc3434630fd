using UnityEngine;

[AddComponentMenu("Audio/Sound")]
[RequireComponent(typeof(AudioSource))]
public class Sound : MonoBehaviour
{
	// Set by the settings sliders; every sound follows one of them.
	public static float SoundVolume = 1f;
	public static float MusicVolume = 1f;

	public AudioSource AudioSource;
	public bool IsMusic;
	public float Volume = 1f;
	public float MaxVolume = 1f;

	void Awake()
	{
		if (AudioSource == null)
		{
			AudioSource = audio;
		}
	}

	public void Play()
	{
		UpdateVolume();
		AudioSource.Play();
	}

	// Applied every frame, so slider changes and fades reach sounds that are already playing.
	void Update()
	{
		UpdateVolume();
	}

	void UpdateVolume()
	{
		AudioSource.volume = Volume * MaxVolume * (IsMusic ? MusicVolume : SoundVolume);
	}
}
