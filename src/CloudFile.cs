/*
 * Sends existence checks, reads and writes either to Steam's cloud storage or to local files,
 * chosen by UsingSteam on each call. Initialize resets the flag and turns it on only outside the
 * demo when SteamAPI.Initialize succeeds.
 */
using System.IO;
using ManagedSteam;

public static class CloudFile
{
	// The full game starts on Steam; SteamService turns it off when Steam can't be initialized.
	public static bool UsingSteam = !Demo.IsDemo;

	public static void Initialize()
	{
		// The flag is cleared first, so the demo or a failed start falls back to local files.
		UsingSteam = false;
		if (Demo.IsDemo)
		{
			return;
		}

		UsingSteam = SteamAPI.Initialize();
	}

	public static bool FileExists(string fileName)
	{
		if (UsingSteam)
		{
			return SteamAPI.GetCloud().FileExists(fileName);
		}

		return File.Exists(fileName);
	}

	public static byte[] ReadFromFile(string fileName)
	{
		if (UsingSteam)
		{
			return SteamAPI.GetCloud().ReadAllBytes(fileName);
		}

		return File.ReadAllBytes(fileName);
	}

	public static void WriteToFile(string fileName, byte[] data)
	{
		if (UsingSteam)
		{
			SteamAPI.GetCloud().WriteAllBytes(fileName, data);
			return;
		}

		File.WriteAllBytes(fileName, data);
	}
}
