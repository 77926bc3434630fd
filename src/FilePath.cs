/*
 * Resolves and creates per-platform folders for profile data and for user-created content. When
 * CloudFile.UsingSteam is set, both properties return an empty string and touch no folders.
 */
using System;
using System.IO;
using UnityEngine;

public static class FilePath
{
	public static string ProfilePath
	{
		get
		{
			string path = string.Empty;
			// The Steam check runs before any platform check, so Steam builds never create a local
			// folder.
			if (CloudFile.UsingSteam)
			{
				return path;
			}
			// On Windows, profiles go under the machine-wide common application data folder, while
			// user content goes under My Documents.
			if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
				path = appDataPath + @"\Bob Came In Pieces\";
			}
			// On macOS, both paths are built by hand from the user profile folder with forward
			// slashes.
			if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				string appLibPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
				path = appLibPath + "/Library/Application Support/Bob Came In Pieces/";
			}

			// The folder is created on demand whenever the property is read, so every access
			// checks the file system.
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			return path;
		}
	}
	
	public static string UserCreatedContentPath
	{
		get
		{
			string path = string.Empty;
			if (CloudFile.UsingSteam)
			{
				return path;
			}
			if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
				path = appDataPath + @"\Bob Came In Pieces\";
			}
			if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				string appLibPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
				path = appLibPath + "/Documents/Bob Came In Pieces/";
			}
			
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			
			return path;
		}
	}
}
