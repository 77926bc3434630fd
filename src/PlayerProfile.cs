using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Contains all the information about a single player profile.
/// </summary>
public class PlayerProfile
{
	/// <summary>
	/// Gets the name of the profile
	/// </summary>
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	/// <summary>
	/// Gets how many levels the player has completed.
	/// </summary>
    public int CompletedLevelCount { get { return completedLevels.Count; } }

	/// <summary>
	/// Gets the total number of pickups found.
	/// </summary>
	public int PickupFoundCount
	{
		get
		{
			var numberOfModules = 0;
			// Counts every stored guid, so default modules given to a new profile are counted as
			// pickups too.
			foreach (var acquiredModule in acquiredModules.Values)
			{
				numberOfModules += acquiredModule.Count;
			}
			return numberOfModules;
		}
	}

	/// <summary>
	/// Returns if a level has been completed or not.
	/// </summary>
	/// <param name="levelindex"></param>
	/// <returns></returns>
    public bool IsLevelCompleted(int levelindex)
    {
        return completedLevels.ContainsKey(levelindex);
    }

	/// <summary>
	/// Returns if a level has been unlocked or not
	/// </summary>
	/// <param name="levelIndex">Index of the level to check</param>
	/// <returns>True if the level is unlocked, otherwise false</returns>
    public bool IsLevelUnlocked(int levelIndex)
    {
        return unlockedLevels.ContainsKey(levelIndex);
    }

    /// <summary>
    /// Gets the completion time of a level.
    /// </summary>
    /// <param name="levelIndex">The index of the level.</param>
    /// <returns>The completion time of a level.</returns>
    /// <exception cref="System.ArgumentException">If the level has not been completed.</exception>
    public TimeSpan GetCompletionTime(int levelIndex)
    {
        if (completedLevels.ContainsKey(levelIndex))
            return completedLevels[levelIndex];
        else
            throw new ArgumentException("Level with ID " + levelIndex + " is not completed and therefore have no completion time.");
    }

    /// <summary>
    /// Called when a level has been completed.
    /// </summary>
    /// <param name="levelIndex">Index of the level.</param>
    /// <param name="completionTime">The completion time of the level.</param>
    public void LevelCompleted(int levelIndex, TimeSpan completionTime)
    {
        // Keeps only the best time: a slower or equal completion leaves the stored time as it is.
        if (completedLevels.ContainsKey(levelIndex))
        {
            var oldTime = completedLevels[levelIndex];
            if (completionTime < oldTime)
                completedLevels[levelIndex] = completionTime;
        }
        else
        {
            completedLevels.Add(levelIndex, completionTime);
        }
    }

    /// <summary>
    /// Unlocks the specified level.
    /// </summary>
    /// <param name="unlockedLevelIndex">The level to unlock.</param>
    public void UnlockLevel(int unlockedLevelIndex)
    {
        // Unlocking twice is a no-op; the dictionary value is unused and always 0.
        if (!unlockedLevels.ContainsKey(unlockedLevelIndex))
        {
            unlockedLevels.Add(unlockedLevelIndex, 0);
        }
    }

    /// <summary>
    /// Called when a player picks up a module.
    /// </summary>
    /// <param name="moduleID">The Id of the module(Same as the Ship Blueprint Id).</param>
    /// <param name="guid">A unique Id for each instance of a module.</param>
    public void ModulePickedUp(string moduleID, System.Guid guid)
    {
        // The same guid can be added more than once, and each add raises the module's Count.
        if (acquiredModules.ContainsKey(moduleID))
            acquiredModules[moduleID].Add(guid);
        else
        {
            var list = new List<System.Guid>();
            list.Add(guid);
            acquiredModules.Add(moduleID, list);
        }
    }

    /// <summary>
    /// Returns a list containing all the modules that the player have picked up.
    /// </summary>
    /// <returns>A list of modules.</returns>
    public List<ModuleData> GetAcquiredModules()
    {
        var list = new List<ModuleData>();
        foreach (var item in acquiredModules)
        {
            list.Add(new ModuleData(item));
        }
        return list;
    }

    /// <summary>
    /// Returns if a timer should be used for levels or not.
    /// </summary>
    /// <returns>True if a timer should be used, otherwise false.</returns>
    public bool UseTimer()
    {
        return useTimer;
    }

    /// <summary>
    /// Toggles if a timer should be used for levels.
    /// </summary>
    /// <param name="use">Should a timer be used.</param>
    public void UseTimer(bool use)
    {
        useTimer = use;
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    public PlayerProfile(PlayerProfile profileToCopy)
    {
        // Deep copy: each module's guid list is rebuilt so later pickups on the copy never change
        // the source profile's lists.
        acquiredModules = new Dictionary<string, List<System.Guid>>();
        foreach (var item in profileToCopy.acquiredModules)
            acquiredModules.Add(item.Key, new List<System.Guid>(item.Value));
        // TimeSpan values are structs, so a shallow dictionary copy is enough here.
        completedLevels = new Dictionary<int, TimeSpan>(profileToCopy.completedLevels);
        unlockedLevels = new Dictionary<int, int>(profileToCopy.unlockedLevels);

        // ModuleCollectedData is a struct, so copying the dictionary also copies its values.
        collectedModules = new Dictionary<int, ModuleCollectedData>(profileToCopy.collectedModules);
        name = profileToCopy.name;
        useTimer = profileToCopy.useTimer;
    }

	/// <summary>
	/// Returns the module data of a specified level.
	/// </summary>
	/// <param name="levelId">The index of an level in the array in <see cref="LevelProgression.Levels"/></param>
	/// <returns>How many parts a player have collected.</returns>
	public ModuleCollectedData GetCollectedParts(int levelId)
	{
		// Levels with no record yield a value with zero parts instead of throwing.
		if (!collectedModules.ContainsKey(levelId))
		{
            //Return value 0 if nothing exist for that level.
			ModuleCollectedData noParts;
			noParts.LevelId = levelId;
			noParts.CollectedParts = 0;
			return noParts;			
		}

		return collectedModules[levelId];
	}

	/// <summary>
	/// Sets the module data of a level.
	/// </summary>
	/// <param name="levelId">The index of an level in the array in <see cref="LevelProgression.Levels"/></param>
	/// <param name="parts">How many parts a player have collected.</param>
	public void PartsCollectedOnLevel(int levelId, int parts)
	{
		// Overwrites any earlier count for the level; it does not keep the highest value.
		collectedModules[levelId] = new ModuleCollectedData(levelId, parts);
	}

    /// <summary>
    /// Returns if a specific module has been collected or not
    /// </summary>
    /// <param name="moduleId">The module Id</param>
    /// <param name="guid">Globally Unique Identifier of the module</param>
    /// <returns>True if the module has been collected, otherwise false</returns>
    internal bool HasCollectedModule(string moduleId, System.Guid guid)
    {
        // Missing module ids give false rather than throwing.
        if (!acquiredModules.ContainsKey(moduleId))
            return false;
        return acquiredModules[moduleId].Contains(guid);
    }

    /// <summary>
    /// Data about a module that a player have collected.
    /// </summary>
    public struct ModuleData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data about the module</param>
        public ModuleData(KeyValuePair<string, List<System.Guid>> data) : this(data.Key, data.Value)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="moduleID">Id of an module</param>
        /// <param name="guids">Globally Unique Identifier for module</param>
        public ModuleData(string moduleID, List<System.Guid> guids)
        {
            this.guids = new List<System.Guid>();
            // The id must have the form "theme:name"; with no ':' the data[1] access throws
            // IndexOutOfRangeException. Anything after a second ':' is dropped.
            var data = moduleID.Split(':');

            theme = data[0];
            name = data[1];
            this.guids.AddRange(guids);
        }

        /// <summary>
        /// Gets the theme the module belongs to.
        /// </summary>
        public string Theme { get { return theme; } }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        public string Name { get { return name; } }

        /// <summary>
        /// Gets the number of modules collected
        /// </summary>
        public int Count { get { return guids.Count; } }

        private string theme;
        private string name;
        /// <summary>
        /// Globally Unique Identifier for modules.
        /// </summary>
        public List<System.Guid> guids;
    }

	/// <summary>
	/// Data about how many pickups a player have collected for each level.
	/// </summary>
	public struct ModuleCollectedData
	{
		/// <summary>
		/// Which level this information is for
		/// </summary>
		public int LevelId;

		/// <summary>
		/// How many pickups have been collected.
		/// </summary>
		public int CollectedParts;

		public ModuleCollectedData(int levelId, int parts)
		{
			LevelId = levelId;
			CollectedParts = parts;
		}
	}

	/// <summary>
	/// A Description of an module id replacement.
	/// </summary>
	private struct ReplacedModules
	{
		/// <summary>
		/// The theme:name of the Module part.
		/// </summary>
		public string ModuleType;
        /// <summary>
        /// The old guid that needs to be replaced.
        /// </summary>
		public System.Guid OldGuid;
        /// <summary>
        /// The new guid that should be used instead.
        /// </summary>
		public System.Guid NewGuid;
	}

	/// <summary>
	/// Describes all the modules that needs to be converted to a new ID.
	/// </summary>
	private static readonly ReplacedModules[] ModulesToConvert = new[]
		{
			new ReplacedModules()
			{
				ModuleType = "Standard:RocketLarge",
				OldGuid = new System.Guid(new byte[] {61, 173, 145, 75, 230, 199, 102, 77, 149, 115, 225, 41, 197, 208, 215, 242}),
				NewGuid = new System.Guid(new byte[] {106, 50, 223, 29, 20, 142, 249, 73, 137, 58, 60, 145, 39, 48, 95, 37}),
				
			},
			new ReplacedModules()
			{
				ModuleType = "Standard:RocketMedium", 
				OldGuid = new System.Guid(new byte[] {2, 253, 229, 33, 61, 224, 30, 79, 151, 117, 89, 81, 246, 176, 190, 105}), 
				NewGuid = new System.Guid(new byte[] {53, 246, 149, 236, 202, 252, 45, 69, 155, 121, 6, 178, 71, 121, 213, 211}),
			}
			
		};

    /// <summary>
    /// The current progress format revision
    /// </summary>
    private const int FormatRevision = 7;
    /// <summary>
    /// Folder where profiles are saved
    /// </summary>
    public const string Folder = "Profiles";
    /// <summary>
    /// The extension of profile file names
    /// </summary>
    private const string extension = "profile";
    /// <summary>
    /// Should a timer be used to indicate the time in levels or not
    /// </summary>
    private bool useTimer;

    /// <summary>
    /// Contains a list of all the modules the player have picked up
    /// </summary>
    private Dictionary<string, List<System.Guid>> acquiredModules;
    /// <summary>
    /// Contains data about how many pickups have been collected for each level
    /// </summary>
    private Dictionary<int, ModuleCollectedData> collectedModules;

    /// <summary>
    /// Contains all completed levels.
    /// </summary>
    private Dictionary<int, TimeSpan> completedLevels;
    
    /// <summary>
    /// Contains all levels that the player has unlocked.
    /// </summary>
    private Dictionary<int, int> unlockedLevels;

    /// <summary>
    /// The name of the profile
    /// </summary>
    private string name = "Unnamed";
    
    /// <summary>
    /// Temporary variable to keep track of which guid is being used when converting id.
    /// </summary>
	private int convertCurrentGuidIndex;
	
    /// <summary>
    /// Constructor
    /// </summary>
    public PlayerProfile()
    {
        acquiredModules = new Dictionary<string, List<System.Guid>>();
        completedLevels = new Dictionary<int, TimeSpan>();
        unlockedLevels = new Dictionary<int, int>();
		collectedModules = new Dictionary<int, ModuleCollectedData>();
    }

    /// <summary>
    /// Saves a player profile to a steam cloud file
    /// </summary>
    /// <param name="writer">Where to write the data</param>
    public void CloudSave(BinaryWriter writer)
    {
        // Field order here is the file format and must match CloudLoad exactly, field for field.
        writer.Write(name);
        writer.Write(useTimer);

        writer.Write(completedLevels.Count);
        foreach (var level in completedLevels)
        {
            writer.Write(level.Key);
            // Times are stored as raw ticks (Int64), which is what the non-1.0 branch of CloudLoad
            // reads back.
            writer.Write(level.Value.Ticks);
        }
        writer.Write(unlockedLevels.Count);
        // Only the unlocked level indices are written, because the dictionary values carry no
        // data.
        foreach (var key in unlockedLevels.Keys)
            writer.Write(key);

        writer.Write(acquiredModules.Count);
        foreach (var item in acquiredModules)
        {
            writer.Write(item.Key);
            writer.Write(item.Value.Count);
            foreach (var guid in item.Value)
                writer.Write(guid.ToByteArray());
        }
        writer.Write(collectedModules.Count);
        foreach (var collected in collectedModules)
        {
            writer.Write(collected.Key);
            writer.Write(collected.Value.LevelId);
            writer.Write(collected.Value.CollectedParts);
        }
    }

    /// <summary>
    /// Loads a player profile from a steam cloud file
    /// </summary>
    /// <param name="reader">How to read the data</param>
	/// <param name="version_1_0_File">The file is version 1.0, optimized reading.</param>
    /// <returns>A player profile.</returns>
    public static PlayerProfile CloudLoad(BinaryReader reader, bool version_1_0_File)
    {
        var profile = new PlayerProfile();
        profile.name = reader.ReadString();
        profile.useTimer = reader.ReadBoolean();

        int levelCount = reader.ReadInt32();
        for (int i = 0; i < levelCount; i++)
        {
            int levelIndex = reader.ReadInt32();
	        // Files in the 1.0 format store hours, minutes and centiseconds as three Int32 values
	        // instead of ticks.
	        if (version_1_0_File)
	        {
		        var numberOfHours = reader.ReadInt32();
		        var numberOfMinutes = reader.ReadInt32();
		        var numberOfCentiSec = reader.ReadInt32();
		        // TimeSpan(days, hours, minutes, seconds, ms): the stored values fill the minutes,
		        // seconds and ms slots. For example 1, 23, 45 becomes 1 min 23.45 s, so the first
		        // value is used as minutes.
		        profile.completedLevels.Add(levelIndex, new TimeSpan(0, 0, numberOfHours, numberOfMinutes, numberOfCentiSec*10));
	        }
	        else
	        {
		        var ticks = reader.ReadInt64();
		        profile.completedLevels.Add(levelIndex, new TimeSpan(ticks));
	        }
        }
        int unlockedLevelCount = reader.ReadInt32();
        for (int i = 0; i < unlockedLevelCount; i++)
        {
            // Add throws on a duplicate index, so a file with a repeated entry fails to load.
            profile.unlockedLevels.Add(reader.ReadInt32(), 0);
        }

        int modulesCount = reader.ReadInt32();
        for (int i = 0; i < modulesCount; i++)
        {
            var moduleId = reader.ReadString();
            var guids = new List<System.Guid>();
            int guidCount = reader.ReadInt32();
            for (int l = 0; l < guidCount; l++)
            {
                guids.Add(new System.Guid(reader.ReadBytes(16)));
            }

            // The key is the full "theme:name" module id, the same key ModulePickedUp uses.
            profile.acquiredModules.Add(moduleId, guids);
        }

        var collectedModulesCount = reader.ReadInt32();
        for (int i = 0; i < collectedModulesCount; i++)
        {
            var key = reader.ReadInt32();
            var levelID = reader.ReadInt32();
            var collectedParts = reader.ReadInt32();
            // Uses the indexer, so a duplicate key overwrites the earlier entry instead of
            // throwing.
            profile.collectedModules[key] = new ModuleCollectedData(levelID, collectedParts);
        }

        // Runs after loading so that guids saved under old ids are swapped for their replacements.
        profile.ConvertModuleID();

        return profile;
    }

    /// <summary>
	/// Converts module IDs that has been changed during the game.
	/// </summary>
	private void ConvertModuleID()
	{
		// Only the first matching old guid in each module's list is replaced; FindIndex stops at
		// the first hit.
		for (var index = 0; index < ModulesToConvert.Length; index++)
		{
			var replacement = ModulesToConvert[index];
			if (acquiredModules.ContainsKey(replacement.ModuleType))
			{
				var guids = acquiredModules[replacement.ModuleType];
				//store this in a temp so the predicate can find it.
				this.convertCurrentGuidIndex = index;
				var findIndex = guids.FindIndex(ConvertFind);

				if (findIndex >= 0)
					guids[findIndex] = replacement.NewGuid;
			}
		}
	}

	/// <summary>
	/// Compares the guid with the stored one.
	/// </summary>
	/// <param name="guid">The guid to compare with the one on convertCurrentGuidIndex.</param>
	/// <returns>If it has been found or not.</returns>
	private bool ConvertFind(System.Guid guid)
	{
		return guid == ModulesToConvert[this.convertCurrentGuidIndex].OldGuid;
	}
}
