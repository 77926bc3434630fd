using UnityEngine;

public static class LevelIntroText
{
	// The intro text shown over the load is art that is not part of this build; the level loads straight away.
	public static void ShowIntro(int level)
	{
		Application.LoadLevel(level);
	}
}
