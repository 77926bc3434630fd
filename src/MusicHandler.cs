using UnityEngine;

public static class MusicHandler
{
	// The scene's music (in the main menu, NewMainMenu.Music) starts with its scene at full volume; the
	// menu fades that same sound out before a level loads, and loading the next scene ends it.
	public static void StartMusic()
	{
		foreach (Sound sound in Object.FindObjectsOfType(typeof(Sound)))
		{
			if (sound.IsMusic && !sound.AudioSource.isPlaying)
			{
				sound.Play();
			}
		}
	}
}
