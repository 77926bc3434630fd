using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Static class for working with player profiles.
/// </summary>
public static class Profiles
{
	/// <summary>
	/// A Constant containing the release 1.0 file format Revision.
	/// </summary>
	private const int release_1_0_FormatRevision = 6;

	/// <summary>
	/// A Constant containing the current file format Revision.
	/// </summary>
	private const int currentFormatRevision = 8;

	/// <summary>
	/// The maximum number of profiles allowed.
	/// </summary>
    private const int maxProfileCount = 20;

    /// <summary>
    /// Max length of a profile name
    /// </summary>
    public const int MaxProfileNameLength = 25;

	/// <summary>
	/// Gets the GameObject containing the <see cref="ShipBuilderModuleTracker"/>
	/// </summary>
	/// <value>The Gameobject</value>
	public static GameObject ModuleTrackerFolder
	{
		get
		{
			return moduleTrackerFolder;
		}
	}

	/// <summary>
	/// Full path of the profiles file, which differs between the demo and the full game.
	/// </summary>
	private static string FileName
	{
		get
		{
		    string filename;
		    if (Demo.IsDemo)
		        filename = "DemoProfiles.data";
		    else
		        filename = "Profiles.data";

		    var fullpath = FilePath.ProfilePath + filename;
			return fullpath;
		}
	}

    /// <summary>
    /// All loaded player profiles
    /// </summary>
	private static List<PlayerProfile> profiles;

    /// <summary>
    /// Modules to use in Shipbulider
    /// </summary>
	private static ShipBuilderModuleTracker moduleTracker;

    /// <summary>
    /// Levels that always should be unlocked (For first time players).
    /// </summary>
    private static readonly int[] defaultUnlockedLevels = { 2 };

    /// <summary>
    /// Modules that always should be added to the ship builder scene (For first time players).
    /// </summary>
	private static readonly string[] defaultModules = new[] { "Standard:ModuleJ", "Standard:ModuleJ", "Standard:RocketSmall", "Standard:RocketSmall", "Standard:RocketSmall", "Standard:RocketSmall" };

	/// <summary>
	/// Contains a list of placeable modules
	/// </summary>
	public static readonly string[] ModuleNames = new[] { "ModuleI", "ModuleJ", "ModuleL", "ModuleT", "ModuleV", "ModuleX", "ModuleY", "RocketLarge", "RocketMedium", "RocketSmall", "ToolTractorBeamPull", "ToolTractorBeamPush" }; 

	/// <summary>
	/// Gets the number of levels in the game.
	/// </summary>
	public static readonly int TotalLevelCount = 14;

	/// <summary>
	/// How many items are there to find on the levels. Used to calculate player progress.
	/// </summary>
	public static readonly int TotalPickupCount = 60;

	/// <summary>
	/// Gets a list of all profiles.
	/// </summary>
	public static List<PlayerProfile> PlayerProfiles
	{
		get
		{
			return profiles;
		}
	}

	/// <summary>
	/// Gets the selected profile.
	/// </summary>
	public static PlayerProfile SelectedProfile
	{
		get
		{
			return currentProfile;
		}
	}

	/// <summary>
	/// Gets the module tracker created from the selected profile.
	/// </summary>
	/// <value>
	/// <see cref="ShipBuilderModuleTracker"/>
	/// </value>
	public static ShipBuilderModuleTracker ModuleTracker
	{
		get
		{
			return moduleTracker;
		}
	}

	/// <summary>
	/// Gets how many profile slots that are left.
	/// </summary>
	public static int ProfileSlotsLeft
	{
		get 
		{
			return maxProfileCount - profiles.Count;
		}
	}

	/// <summary>
	/// Checks if the current player profile has collected a module.
	/// </summary>
	/// <param name="moduleId">The module id</param>
	/// <param name="guid">The uniqueid</param>
	/// <returns>True if it exists, otherwise false.</returns>
	public static bool HasCollectedModule(string moduleId, System.Guid guid)
    {
		return currentProfile.HasCollectedModule(moduleId, guid);
	}
    
    /// <summary>
	/// Initializes this class. Creates profiles if the file could not be read.
	/// </summary>
	public static void Initialize()
	{
		// Runs only once: later calls return early because profiles is already loaded.
		if (profiles != null)
			return;

		// Assigns the profiles list as a side effect, so profiles is non-null from here on.
		currentProfile = CloudLoadAllProfiles();
			
		// Parent object for ship-builder module instances. It is kept across scene loads and
		// placed far along -z.
		moduleTrackerFolder = new GameObject("ModuleTracking");
		moduleTrackerFolder.transform.position = new Vector3(0, 0, -42000);
		UnityEngine.Object.DontDestroyOnLoad(moduleTrackerFolder);
		
		moduleTracker = new ShipBuilderModuleTracker();

		// If no stored selection matches, the first profile is chosen; it stays null when there
		// are no profiles.
		if (currentProfile == null && profiles.Count > 0)
			currentProfile = profiles[0];

		UpdateModuleTracker();
	}

	/// <summary>
	/// Checks if a profile exists.
	/// </summary>
	/// <param name="profileName">Name of a player profile.</param>
	/// <returns>True if a profile with the specified name exists, otherwise false.</returns>
	public static bool ProfileExists(string profileName)
	{
		return FindProfile(profileName) != null;
	}

    /// <summary>
    /// Copy an existing profile.
    /// </summary>
    /// <param name="profileToCopy">The profile to copy.</param>
    /// <param name="newName">The name of the profile.</param>
    /// <param name="autoSelect">Should the profile be automatically selected or not.</param>
    /// <exception cref="System.InvalidOperationException">If there is a maximun number of profiles.</exception>
    /// <exception cref="System.ArgumentException">If a profile with the name alread exist or it is too long.</exception>
    public static void CopyProfile(PlayerProfile profileToCopy, string newName, bool autoSelect)
	{
	    // The slot and name checks run before anything changes, so a rejected call leaves the list
	    // unchanged.
	    if (ProfileSlotsLeft <= 0)
		    throw new InvalidOperationException("No profile slots left");
        if (newName.Length > MaxProfileNameLength)
            throw new ArgumentException("The profile name is too long.");

        if (ProfileExists(newName))
            throw new ArgumentException("A profile with the name '" + newName + "' already exists.");

		var newProfile = new PlayerProfile(profileToCopy);
        newProfile.Name = newName;

	    // SelectProfile saves before the new profile is added, but the CloudSaveAllProfiles call
	    // below writes the full list.
	    if (autoSelect)
		    SelectProfile(newProfile);
        profiles.Add(newProfile);

        CloudSaveAllProfiles();
	}

    /// <summary>
    /// Creates and adds a new profile.
    /// </summary>
    /// <param name="profileName">The name of the profile.</param>
    /// <param name="autoSelect">Should the profile be automatically selected or not.</param>
    /// <exception cref="System.InvalidOperationException">If there is a maximum number of profiles allowed.</exception>
    /// <exception cref="System.ArgumentException">If a profile with the name alread exist or or the name is too long.</exception>
    public static void CreateProfile(string profileName, bool autoSelect)
	{
		if (ProfileSlotsLeft <= 0)
			throw new InvalidOperationException("No profile slots left.");
        if (profileName.Length > MaxProfileNameLength)
            throw new ArgumentException("The profile name is too long.");

        if (ProfileExists(profileName))
			throw new ArgumentException("A profile with the name '" + profileName + "' already exists.");

        // Checked after the length and name tests, so an empty name over the limit is not possible
        // and a clash with an existing name is reported first.
        if (profileName.Length == 0 || profileName == String.Empty)
            throw new ArgumentException("Invalid profile name");

        var newProfile = CreateProfile(profileName);

		if (autoSelect)
			SelectProfile(newProfile);
        profiles.Add(newProfile);
        CloudSaveAllProfiles();
	}


	/// <summary>
	/// Initializes the Profiles class. Editor only. Is required to use, before any profiles will be loaded.
	/// </summary>
	/// <exception cref="System.InvalidOperationException">If it is called while in-game.</exception>
	public static void EditorInitialize()
	{
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        if (profiles != null) 
			return;

        // In edit mode Initialize is not run, so the cloud file is set up here first.
        CloudFile.Initialize();
        currentProfile = CloudLoadAllProfiles();
		
		if (currentProfile == null && profiles.Count > 0)
			currentProfile = profiles[0];
	}

    /// <summary>
    /// Cleanup the cloud initialization.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">If it is called while in-game.</exception>
    public static void EditorCleanup()
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        // Clearing the list lets the next EditorInitialize or Initialize load again from the file.
        profiles = null;
    }

    /// <summary>
    /// Creates and adds a new profile. Editor only. Does not auto select the profile.
    /// </summary>
    /// <param name="profileName">The name of the profile.</param>
    /// <returns>The created profile</returns>
    /// <exception cref="System.InvalidOperationException">If there is no space left for profiles.</exception>
    /// <exception cref="System.ArgumentException">A profile with the same name exists already.</exception>
    public static PlayerProfile EditorCreateProfile(string profileName)
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        if (ProfileSlotsLeft <= 0)
            throw new InvalidOperationException("No profile slots left");
        if (profileName.Length > MaxProfileNameLength)
            throw new ArgumentException("The profile name is too long.");

        if (ProfileExists(profileName))
            throw new ArgumentException("A profile with the name '" + profileName + "' already exists.");

        if (profileName.Length == 0 || profileName == String.Empty)
            throw new ArgumentException("Invalid profile name");

        var newProfile = CreateProfile(profileName);
        profiles.Add(newProfile);
        CloudSaveAllProfiles();

        return newProfile;
    }

    /// <summary>
    /// Changes the default profile in editor, the profile which when starting the game through a play button will be started.
    /// </summary>
    /// <param name="profile">The profile to use by default (No autoselect).</param>
    /// <exception cref="System.InvalidOperationException">If it is called while in-game.</exception>
    /// <exception cref="System.ArgumentNullException">If the profile is null.</exception>
    public static void EditorChangeDefaultProfile(PlayerProfile profile)
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");
        if (profile == null) throw new ArgumentNullException("profile");

        currentProfile = profile;
        CloudSaveAllProfiles();
    }

    /// <summary>
    /// Deletes all stored profiles. Editor use only.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">If it is called while in-game.</exception>
    public static void EditorClearProfiles()
    {
        if (Application.isPlaying) throw new InvalidOperationException("Can only use this method in edit mode");

        profiles.Clear();
        currentProfile = null;
        CloudSaveAllProfiles();
    }

	/// <summary>
	/// Deletes an existing profile.
	/// </summary>
	/// <param name="profile">The profile to delete.</param>
    /// <exception cref="System.ArgumentNullException">If the profile is null.</exception>
    /// <exception cref="System.ArgumentException">If the profile is the currently selected profile.</exception>
    public static void DeleteProfile(PlayerProfile profile)
	{
        if (profile == null) throw new ArgumentNullException("profile");
        // The selected profile can't be deleted, which keeps currentProfile in the list.
        if (profile == currentProfile) 
            throw new ArgumentException("Can't delete the currently selected profile.");

		// Remove returns false for a profile that is not in the list, and the file is saved
		// anyway.
		profiles.Remove(profile);
        CloudSaveAllProfiles();
	}

	/// <summary>
	/// Deletes an existing profile.
	/// </summary>
	/// <param name="profileName">The name of the profile to delete.</param>
    /// <exception cref="System.ArgumentNullException">If the profile is null.</exception>
    /// <exception cref="System.ArgumentException">If the profile is the currently selected profile.</exception>
    public static void DeleteProfile(string profileName)
	{
		// An unknown name gives null, and DeleteProfile then throws ArgumentNullException.
		var profile = FindProfile(profileName);
		DeleteProfile(profile);
	}

    /// <summary>
    /// Selects an profile. Fails if the profile is non existing.
    /// </summary>
    /// <param name="profileName">Name of the profile.</param>
    /// <exception cref="System.ArgumentException">If the profile does not exist.</exception>
    public static void SelectProfile(string profileName)
	{
        var profile = FindProfile(profileName);
	    if (profile == null)
		    throw new ArgumentException("The profile '" + profileName + "' does not exist.");
		SelectProfile(profile);
	}

    /// <summary>
    /// Selects an profile. Fails if the profile is non existing.
    /// </summary>
    /// <param name="profile">The profile to select.</param>
    /// <exception cref="System.ArgumentNullException">If the profile is null.</exception>
    public static void SelectProfile(PlayerProfile profile)
	{
        if (profile == null) throw new ArgumentNullException("profile");

	    currentProfile = profile;
		// Clears any ship chosen for the previous profile so it is not carried into the new
		// profile's next level.
		AutomaticShipLoader.ShipToUseInNextLevel = null;
	    
        // Rebuilds the ship-builder parts for the new profile before the selection is saved.
        UpdateModuleTracker();
	    CloudSaveAllProfiles();
	}

	/// <summary>
	/// Checks if a level has been completed or not.
	/// </summary>
	/// <param name="levelID">The level to check.</param>
	/// <returns>True if completed, otherwise false.</returns>
	public static bool IsLevelCompleted(int levelID)
	{
        return currentProfile.IsLevelCompleted(levelID);
	}

    /// <summary>
    /// Returns if a level has been unlocked or not
    /// </summary>
    /// <param name="levelId">Index of the level to check</param>
    /// <returns>True if the level is unlocked</returns>
    public static bool IsLevelUnlocked(int levelId)
    {
        return currentProfile.IsLevelUnlocked(levelId);
    }
    
    /// <summary>
	/// Gets the best completion time for a level.
	/// </summary>
	/// <param name="levelID">The level to check.</param>
	/// <returns>The best completion time.</returns>
	public static TimeSpan GetBestTime(int levelID)
	{
        return currentProfile.GetCompletionTime(levelID);
	}

	/// <summary>
	/// Called when a level has been completed.
	/// </summary>
	/// <param name="levelId">The levelId to mark as completed.</param>
	/// <param name="completionTime">The completion time of a level.</param>
	public static void CompletedLevel(int levelId, TimeSpan completionTime)
	{
	    // Throws NullReferenceException if no profile is selected; the other per-profile wrappers
	    // behave the same way.
	    currentProfile.LevelCompleted(levelId, completionTime);

        CloudSaveAllProfiles();
	}

    /// <summary>
    /// Unlocks the level specified.
    /// </summary>
    /// <param name="levelID">The id of the level to unlock.</param>
    public static void UnlockLevel(int levelID)
    {
        currentProfile.UnlockLevel(levelID);

        CloudSaveAllProfiles();
    }

	/// <summary>
	/// Adds a picked up module to the Profile.
	/// </summary>
	/// <param name="moduleID">The Id of the module.</param>
	/// <param name="guid">The unique id of the module</param>
	public static void ModulePickedUp(string moduleID, System.Guid guid)
	{
	    currentProfile.ModulePickedUp(moduleID, guid);
	    // Rebuilds the whole tracker so the new part appears in the ship builder.
	    UpdateModuleTracker();

        CloudSaveAllProfiles();
	}

    /// <summary>
    /// Returns a list of all modules that the players profile have picked up in the game.
    /// </summary>
    /// <returns>A list of modules picked up.</returns>
    public static List<ShipBuilderModuleTracker.Module> GetAvailableModules()
    {
        return moduleTracker.GetModuleList();
    }

    /// <summary>
	/// Fills the <see cref="ShipBuilderModuleTracker"/> from the selected profile.
	/// </summary>
	private static void UpdateModuleTracker()
	{
		// Cleared first so modules from a previously selected profile never remain.
		moduleTracker.Clear();
		
	    if (currentProfile == null)
	        return;
	    var acquiredModules = currentProfile.GetAcquiredModules();
	    foreach (var moduleData in acquiredModules)
	    {
            // Color-themed entries and cabin parts are not offered in the ship builder.
            if (moduleData.Theme == "Color" || moduleData.Name.Contains("Cabin"))
                continue;
	        var blueprint = new ShipModuleBlueprint(moduleData.Theme, moduleData.Name);
            var module = blueprint.CreateShipBuilderModule(ModuleTrackerFolder.transform);
	        module.transform.localPosition = Vector3.zero;
	        ModuleTracker.AddModule(module, moduleData.Count);
	    }
	}

	/// <summary>
	/// Creates a profile.
	/// </summary>
	/// <param name="profileName">The name of the profile.</param>
	/// <returns>An new PlayerProfile object.</returns>
    /// <exception cref="System.InvalidOperationException">If there is a maximum of number of profiles allowed.</exception>
    private static PlayerProfile CreateProfile(string profileName)
	{
        if (ProfileSlotsLeft <= 0)
            throw new InvalidOperationException("No profile slots left");

	    var profile = new PlayerProfile();
	    profile.Name = profileName;
	    for (int i = 0; i < defaultModules.Length; i++)
	    {
	        var module = defaultModules[i];
	        // Guid.Empty is used for every default module, so repeated names give separate list
	        // entries under one key: two ModuleJ and four RocketSmall.
	        profile.ModulePickedUp(module, System.Guid.Empty);
	    }

        for (int i = 0; i < defaultUnlockedLevels.Length; i++)
        {
            var level = defaultUnlockedLevels[i];
            profile.UnlockLevel(level);
        }
		
		return profile;
	}

	/// <summary>
	/// Finds a profile by name.
	/// </summary>
	/// <param name="profileName">Name of the profile to find.</param>
	/// <returns>The profile or null of it does not exist.</returns>
	private static PlayerProfile FindProfile(string profileName)
	{
		foreach (var profile in profiles)
		{
			// Names are compared case-insensitively, so names differing only in case count as
			// duplicates.
			if (profile.Name.Equals(profileName, StringComparison.OrdinalIgnoreCase))
				return profile;
		}
		return null;
	}

	/// <summary>
	/// First time each level is completed, the parts found is saved.
	/// </summary>
	/// <param name="levelId">The level Id. The position in the array of <see cref="LevelProgression.Levels"/></param>
	/// <param name="parts">How may parts was found. </param>
	public static void PartsCollectedOnLevel(int levelId, int parts)
	{
        // This does not save; the count is stored with the next save triggered by another change.
        currentProfile.PartsCollectedOnLevel(levelId, parts);
	}

	/// <summary>
	/// Gets the data about how many pickups a player found on a level.
	/// </summary>
	/// <param name="levelId">The index to look for. The index of the level in the array in <see cref="LevelProgression.Levels"/></param>
	/// <returns>A <see cref="PlayerProfile.ModuleCollectedData"/> structure.</returns>
	public static PlayerProfile.ModuleCollectedData GetCollectedParts(int levelId)
	{
		return currentProfile.GetCollectedParts(levelId);
	}

    /// <summary>
    /// The current Profile should/should not use a timer
    /// </summary>
    /// <returns>True if a timer should be used</returns>
    public static bool UseTimer()
    {
        return currentProfile.UseTimer();
    }

    /// <summary>
    /// The current Profile should/should not use a timer
    /// </summary>
    /// <param name="value">The new value</param>
    public static void UseTimer(bool value)
    {
        currentProfile.UseTimer(value);

        CloudSaveAllProfiles();
    }

    /// <summary>
	/// Clears and load all profiles from file.
	/// </summary>
    private static PlayerProfile CloudLoadAllProfiles()
	{
		profiles = new List<PlayerProfile>();

	    // A missing file is replaced by an empty one, so later loads find a valid file.
	    if (!CloudFile.FileExists(FileName))
	    {
	        CloudCreateEmptyProfilesFile();
	        return null;
	    }

	    var accessStream = CloudOpenProfilesFileRead();
	    var reader = new BinaryReader(accessStream);
	    int revision = reader.ReadInt32();

	    bool version_1_0_File = false;
	    // Revision 6 files have no demo flag and store times in the older format; any other
	    // revision except the current one is discarded.
	    if (revision == release_1_0_FormatRevision)
	        version_1_0_File = true;
	    else if (revision != currentFormatRevision)
	    {
	        Debug.LogError("Can't load profiles. Old file format");
	        reader.Close();
	        accessStream.Close();
            // An unreadable revision replaces the file with an empty one, so the old profiles are
            // lost.
            CloudCreateEmptyProfilesFile();
	        return null;
	    }

        //Can only load demo ctreated by demo game, and non demo by full game.
	    if (!version_1_0_File)
	    {
	        var demo = reader.ReadBoolean();
	        // A demo file is rejected in the full game, but the demo can load a full-game file.
	        if (demo && !Demo.IsDemo)
	        {
	            Debug.LogError("Can't load a demo profile in the full game.");
	            reader.Close();
	            accessStream.Close();
	            CloudCreateEmptyProfilesFile();
	            return null;
	        }
	    }

	    var storedCurrentProfile = reader.ReadBoolean();
        string storedCurrentProfileName = string.Empty;
	    if (storedCurrentProfile)
	        storedCurrentProfileName = reader.ReadString();

	    int profilesCount = reader.ReadInt32();
	    for (int i = 0; i < profilesCount; i++)
	    {
	        var newProfile = PlayerProfile.CloudLoad(reader, version_1_0_File);
	        profiles.Add(newProfile);
	    }

	    // An empty name matches no profile unless one is named "", so this normally returns null
	    // when no selection was stored.
	    return FindProfile(storedCurrentProfileName);
	}

    /// <summary>
    /// Creates an empty profiles file.
    /// </summary>
    private static void CloudCreateEmptyProfilesFile()
	{
		// Resets the in-memory list and then writes it, so the file and memory both end up empty.
		profiles = new List<PlayerProfile>();
		CloudSaveAllProfiles();
	}

    /// <summary>
    /// Saves all profiles to file.
    /// </summary>
	private static void CloudSaveAllProfiles()
	{
		var profileStream = CloudOpenProfilesFileWrite();

        BinaryWriter writer = new BinaryWriter(profileStream);
	    // The header order is revision, demo flag, selection flag and optional name, then the
	    // profiles; the loader reads them in this order.
	    writer.Write(currentFormatRevision);
        
        writer.Write(Demo.IsDemo);

        var storedCurrentProfile = currentProfile != null;
	    writer.Write(storedCurrentProfile);
	    if (storedCurrentProfile)
	        writer.Write(currentProfile.Name);

        writer.Write(profiles.Count);
		foreach (var profile in profiles)
		{
		    profile.CloudSave(writer);
		}
		writer.Flush();
		profileStream.Flush();

	    // The whole file is built in memory and written in one call.
	    CloudFile.WriteToFile(FileName, profileStream.ToArray());
    }

    /// <summary>
    /// Opens a memory stream to read and buffer from steam cloud.
    /// </summary>
    /// <returns>A memory stream</returns>
    private static MemoryStream CloudOpenProfilesFileRead()
    {
        return new MemoryStream(CloudFile.ReadFromFile(FileName));
    }

    /// <summary>
    /// Opens a memory stream to buffer data before it is written to steam cloud.
    /// </summary>
    /// <returns>A memory stream</returns>
    private static MemoryStream CloudOpenProfilesFileWrite()
    {
        return new MemoryStream();
    }

	/// <summary>
	/// The profile that is currently used.
	/// </summary>
	private static PlayerProfile currentProfile;

	/// <summary>
	/// The gameobject holding the tracked ship builder modules.
	/// </summary>
	private static GameObject moduleTrackerFolder;
}
