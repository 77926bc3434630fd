using UnityEngine;
using System.IO;

class CleanUpLegacyFiles : MonoBehaviour {
  private string ProfileName {
    get {
      string tempProfileName = "";
      // Demo builds use their own profile file name.
      if (Demo.IsDemo) {
        tempProfileName = "DemoProfiles.data";
      } else {
        tempProfileName = "Profiles.data";
      }
      return tempProfileName;
    }
  }
  private string ShipsName {
    get {
      return "Ships.data";
    }
  }
  private string ShipsFolder {
    get {
      return "Ships/";
    }
  }
  // Use this for initialization
	void Start () {
    // For Windows platforms
    if (Application.platform == RuntimePlatform.WindowsPlayer) {
      // Move profile and ships file
      if ( File.Exists (ProfileName) && !File.Exists (FilePath.ProfilePath+ProfileName) ) {
        // Only the Windows player moves anything. Sources are relative to the working directory;
        // a file already at the destination is kept, and the old one stays and is reported.
        File.Move(ProfileName, FilePath.ProfilePath+ProfileName);
      }
      // A file still present at the old path means the move did not happen.
      if ( File.Exists (ProfileName) ) {
        Debug.Log("Could not move Profile.data");
      }

      if ( File.Exists (ShipsName) && !File.Exists (FilePath.UserCreatedContentPath+ShipsName) ) {
        File.Move(ShipsName, FilePath.UserCreatedContentPath+ShipsName);
      }
      if ( File.Exists (ShipsName) ) {
        Debug.Log("Could not move Ships.data");
      }

      if ( Directory.Exists (ShipsFolder) && !Directory.Exists (FilePath.UserCreatedContentPath+ShipsFolder) ) {
        Directory.Move(ShipsFolder, FilePath.UserCreatedContentPath+ShipsFolder);
      }
      if ( Directory.Exists (ShipsFolder) ) {
        Debug.Log("Could not move Ships folder");
      }
    }
  }
}
