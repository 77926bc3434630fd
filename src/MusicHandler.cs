using UnityEngine;

public static class MusicHandler
{
	private static Sound music;

	// The menu music plays on one object that survives scene loads, so later calls leave it playing.
	public static void StartMusic()
	{
		if (music != null)
		{
			return;
		}

		GameObject musicObject = new GameObject("MenuMusic");
		Object.DontDestroyOnLoad(musicObject);
		music = musicObject.AddComponent<Sound>();
		music.IsMusic = true;
		music.AudioSource.clip = Resources.Load("Music/MenuMusic", typeof(AudioClip)) as AudioClip;
		music.AudioSource.loop = true;
		music.Play();
	}
}
