/*
 * Holds a ship design as an ordered list of module blueprints with grid offsets, with the root at
 * offset zero, and saves, loads and deletes designs. When CloudFile.UsingSteam is true, every ship
 * lives in one binary file written through CloudFile and is cached in the static availableShips
 * list, whose index 0 is the default ship and is not written. Otherwise each ship is its own
 * ".ship" file under SaveLoadFolder. Both stores use the record layout of WriteBlueprint and
 * ReadBlueprint, and the cloud file adds a header holding a revision and a ship count. The default
 * and tutorial ships come from Resources text assets, and the default name is refused for saving.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipBlueprint : IEnumerable, IEquatable<ShipBlueprint>
{
	/// <summary>
	/// Pairs a module blueprint with its grid offset from the root, which sits at (0, 0).
	/// </summary>
	public struct ModuleBlueprint
	{
		public ShipModuleBlueprint Blueprint;
		public Point Offset;
		
		public ModuleBlueprint(ShipModuleBlueprint blueprint, Point offset)
		{
			Blueprint = blueprint;
			Offset = offset;
		}
		
		public bool IsRoot
		{
			get { return Offset == Point.zero; }
		}
		
		/// <summary>
		/// Clones the module blueprint, while Offset, a struct, is copied by value.
		/// </summary>
		public ModuleBlueprint Clone()
		{
			return new ModuleBlueprint()
			{
				Offset = Offset,
				Blueprint = Blueprint.Clone()
			};
		}
	}
	
	private const string ShipAssetFolder = "Ships/";
	
	private const string TutorialFolder = "Tutorial/Ships/";
	
	public static string SaveLoadFolder = FilePath.UserCreatedContentPath + ShipAssetFolder;
	
	private static string shipFileName = "Ships.data";
	
	public bool Saved;
	
	public const string FileExtension = ".ship";
	
	/// <summary>
	/// Limit on non-default ships when not in cloud mode, as used by ShipSlotsLeft.
	/// </summary>
	private const int maxShipCount = 65;
	
	public const int MaxShipNameLength = 25;
	
	/// <summary>
	/// Written as the first int of the cloud file; CloudLoadShips rejects any file with a different
	/// value.
	/// </summary>
	private const int formatRevision = 1;
	
	/// <summary>
	/// Order matters because records are written in this order, ReadBlueprint treats the first
	/// record as the root, and IEquatable.Equals compares entries by index.
	/// </summary>
	private List<ModuleBlueprint> blueprints = new List<ModuleBlueprint>();
	
	public const string DefaultShipName = "DefaultShip";
	
	private string name;
	
	/// <summary>
	/// Each constructor re-points the shared static paths at the user content folder, where
	/// SaveLoadFolder already starts.
	/// </summary>
	private ShipBlueprint()
	{
		SaveLoadFolder = FilePath.UserCreatedContentPath + ShipAssetFolder;
		shipFileName = FilePath.UserCreatedContentPath + "Ships.data";
	}
	
	private ShipBlueprint(ShipModuleBlueprint root)
	{
		blueprints.Add(new ModuleBlueprint(root, Point.zero));
		SaveLoadFolder = FilePath.UserCreatedContentPath + ShipAssetFolder;
		shipFileName = FilePath.UserCreatedContentPath + "Ships.data";
	}
	
	IEnumerator IEnumerable.GetEnumerator()
	{
		foreach(var moduleBlueprint in blueprints)
		{
			yield return moduleBlueprint;
		}
	}
	
	/// <summary>
	/// Positional comparison that needs equal counts and, at each index, the same offset and module
	/// blueprints equal under the default comparer; the same modules in a different order compare
	/// unequal, unlike IsSameShip.
	/// </summary>
	bool IEquatable<ShipBlueprint>.Equals(ShipBlueprint other)
	{
		if(blueprints.Count != other.blueprints.Count)
		{
			return false;
		}
		
		var comparer = EqualityComparer<ShipModuleBlueprint>.Default;
		
		for(int i = 0; i < blueprints.Count; ++i)
		{
			var myMod = blueprints[i];
			
			if(myMod.Offset != other.blueprints[i].Offset ||
				!comparer.Equals(blueprints[i].Blueprint, other.blueprints[i].Blueprint))
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Cloud-mode cache that stays null until the first cloud operation loads it.
	/// </summary>
	private static List<ShipBlueprint> availableShips;
	
	/// <summary>
	/// Holds the search name for the CloudFindShip predicate, so it is set right before each Find
	/// or FindIndex.
	/// </summary>
	private static string shipToSearchFor;
	
	public static int ShipSlotsLeft
	{
		get 
		{ 
			if (CloudFile.UsingSteam)
			{
				return int.MaxValue;
			}
			
			// Index 0 of the ship list is the default ship, so it is left out of the count. With
			// 10 entries, 65 - 9 = 56 slots remain.
			return maxShipCount - (FileLoadShips().Count - 1); // don't count the default ship
		}
	}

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
	/// Stores the result of moduleBlueprint.Clone() rather than the caller's instance.
	/// </summary>
	public void AddModule(ShipModuleBlueprint moduleBlueprint, Point offset)
	{
		blueprints.Add(new ModuleBlueprint(moduleBlueprint.Clone(), offset));	
	}

	/// <summary>
	/// Starts from the root-less constructor and then copies every entry, the root included, in
	/// order, together with the name and the Saved flag.
	/// </summary>
	public ShipBlueprint Clone ()
	{
		ShipBlueprint clone = new ShipBlueprint();
		clone.name = name;
		clone.Saved = Saved;
		foreach (ModuleBlueprint mod in this.blueprints)
		{
			clone.blueprints.Add(mod.Clone());
		}
		
		return clone;
	}
	
	/// <summary>
	/// Checks run in order: a non-empty name, at most 25 characters, and not the default name in
	/// any letter case (so "defaultship" is rejected); only then is the ship routed to the cloud or
	/// to a file.
	/// </summary>
	public static void SaveShip(ShipBlueprint blueprint)
	{
		if(blueprint.Name == null || blueprint.Name == string.Empty)
		{
			throw new ArgumentException("Can only save a ship blueprint if it has a name.");
		}
		
		if(blueprint.Name.Length > MaxShipNameLength)
		{
			throw new ArgumentException("Ship name too long.");
		}

		if (IsReadOnly (blueprint.Name))
		{
			throw new UnauthorizedAccessException("Can't save to a read only file/asset.");
		}
		
		if(CloudFile.UsingSteam)
		{
			// CloudSave looks up and modifies the cache, so the cache has to be loaded first.
			if(availableShips == null)
			{
				availableShips = CloudLoadShips();
			}
			CloudSave(blueprint);
		}
		else
		{
			blueprint.SaveToFile();
		}
	}
	
	public static void MoveOldShips ()
	{
		Debug.Log("TODO: Move the old ship files");
	}
	
	/// <summary>
	/// Cloud mode returns a copy of the cached list, so callers can add or remove entries without
	/// touching the cache; file mode rereads the disk on every call.
	/// </summary>
	public static List<ShipBlueprint> LoadShips() 
	{
		if(CloudFile.UsingSteam)
		{
			if(availableShips == null)
			{
				availableShips = CloudLoadShips();
			}
			return new List<ShipBlueprint>(availableShips);
		}
		else
		{
			return FileLoadShips();
		}
	}
	
	public static ShipBlueprint LoadShip(string shipName)
	{
		if(CloudFile.UsingSteam)
		{
			if(availableShips == null)
			{
				availableShips = CloudLoadShips();
			}
			
			// Returns null when no cached ship has that name.
			return CloudFindShip(shipName);
		}
		else
		{
			return LoadShipFromFile(shipName);
		}
	}
	
	public static void DeleteShip(string shipName)
	{
		if(CloudFile.UsingSteam)
		{
			if(availableShips == null)
			{
				availableShips = CloudLoadShips();
			}
			// An unknown name leaves the cache and the file as they are; a hit removes the entry
			// and rewrites the whole file.
			int index = CloudFindShipIndex(shipName);
			if(index >= 0)
			{
				availableShips.RemoveAt(index);
				CloudSaveShips();
			}
		}
		else
		{
			FileDeleteShip(shipName);
		}
	}
	
	private static void FileDeleteShip(string shipName)
	{
		string fullFileName = GetFullSaveName (shipName);
		File.Delete (fullFileName);
	}
	
	/// <summary>
	/// The default ship goes first, and is null if its asset is missing, followed by one entry per
	/// ".ship" file. A missing folder is created and only the default entry is returned.
	/// </summary>
	private static List<ShipBlueprint> FileLoadShips()
	{
		List<ShipBlueprint> result = new List<ShipBlueprint>();
		
		result.Add(LoadDefaultShip());
		
		string folder = SaveLoadFolder;
		
		if(!Directory.Exists(folder)) 
		{ 
			Directory.CreateDirectory (folder);
			return result; 
		}
		
		string[] shipFiles = Directory.GetFiles(folder, "*" + FileExtension);
		foreach(string shipFile in shipFiles)
		{
			// Strips the folder prefix and then the extension: "<folder>Falcon.ship" becomes
			// "Falcon.ship" and then "Falcon".
			string shipName = shipFile.Substring(folder.Length);
			// Remove the extension.
			shipName = shipName.Substring(0, shipName.Length - FileExtension.Length);
			var shipBlueprint = LoadShipFromFile(shipName);
			result.Add(shipBlueprint);
		}
		
		return result;
	}
	
	/// <summary>
	/// A ship with a matching name is replaced in place and keeps its index; otherwise it is
	/// appended, and then the whole list is rewritten.
	/// </summary>
	private static void CloudSave(ShipBlueprint blueprint)
	{
		int index = CloudFindShipIndex(blueprint.Name);
		if(index >= 0)
		{
			availableShips[index] = blueprint;
		}
		else
		{
			availableShips.Add(blueprint);
		}
		CloudSaveShips();
	}
	
	/// <summary>
	/// The layout is the revision, then a count, then the records from index 1 onward, so a cache
	/// of 4 entries writes a count of 3 and three records. The bytes collect in memory and go out
	/// in a single CloudFile.WriteToFile call.
	/// </summary>
	private static void CloudSaveShips()
	{
		using (var memoryStream = CloudOpenShipsFileWrite())
		using (var writer = new BinaryWriter(memoryStream))
		{
			writer.Write(formatRevision);
			writer.Write(availableShips.Count - 1); // don't save the default ship
			
			for(int i = 1; i < availableShips.Count; ++i)
			{
				availableShips[i].WriteBlueprint(writer);
			}
			
			writer.Flush();
			memoryStream.Flush();
			
			//save them
			CloudFile.WriteToFile(shipFileName, memoryStream.ToArray());
		}
	}
	
	private static ShipBlueprint CloudFindShip(string shipName)
	{
		shipToSearchFor = shipName;
		return availableShips.Find(CloudFindShip);
	}
	
	private static int CloudFindShipIndex(string shipName)
	{
		shipToSearchFor = shipName;
		return availableShips.FindIndex(CloudFindShip);
	}
	
	/// <summary>
	/// String == is an ordinal, case-sensitive match, unlike IsReadOnly.
	/// </summary>
	private static bool CloudFindShip(ShipBlueprint blueprint)
	{
		return blueprint.Name == shipToSearchFor;
	}
	
	/// <summary>
	/// Returns a new list that starts with the default ship and is followed by the stored records.
	/// A missing file gets an empty file created, and a revision mismatch logs an error; in both
	/// cases only the default entry comes back.
	/// </summary>
	private static List<ShipBlueprint> CloudLoadShips()
	{
		List<ShipBlueprint> result = new List<ShipBlueprint>();
		
		result.Add(LoadDefaultShip());
		
		if(!CloudFile.FileExists(shipFileName)) 
		{
			CloudCreateEmptyShipsFile();
			return result;
		}
		
		using (var memoryStream = CloudOpenShipsFileRead())
		using (var reader = new BinaryReader(memoryStream))
		{
			var revision = reader.ReadInt32();
			
			if(revision != formatRevision)
			{
				Debug.LogError("Can't load ships. Old file format");
				reader.Close();
				memoryStream.Close();
				return result;
			}
			
			int shipCount = reader.ReadInt32();
			
			for(int i = 0; i < shipCount; ++i)
			{
				result.Add(ReadBlueprint(reader));
			}
			
			reader.Close();
			memoryStream.Close();
		}
		

		return result;
	}

	/// <summary>
	/// The null placeholder at index 0 stands in for the default ship, so a cache count of 1 writes
	/// a header with a ship count of 0.
	/// </summary>
	private static void CloudCreateEmptyShipsFile()
	{
		availableShips = new List<ShipBlueprint>();
		availableShips.Add(null);	// index 0 is default ship which is stored in the resources folder and not in the save.
		CloudSaveShips();
	}
	
	private static MemoryStream CloudOpenShipsFileRead()
	{
		var result = new MemoryStream(CloudFile.ReadFromFile (shipFileName));
		return result;
	}
	
	private static MemoryStream CloudOpenShipsFileWrite()
	{
		var result = new MemoryStream();
		return result;
	}
	
	/// <summary>
	/// Repeats the name and read-only checks for this path and creates the folder if it is missing.
	/// </summary>
	private void SaveToFile()
	{
		if(Name == null || Name == string.Empty)
		{
			throw new InvalidOperationException("Can only save a ship blueprint if it has a name.");
		}
		if( IsReadOnly( Name ) )
		{
			throw new UnauthorizedAccessException("Can't save to a read only file/asset.");
		}
		string fullFileName = GetFullSaveName ();
		Directory.CreateDirectory (SaveLoadFolder);
		using (FileStream fileStream = File.Create (fullFileName)) // overwrites file if it exists
		using (BinaryWriter writer = new BinaryWriter(fileStream))
		{
			WriteBlueprint(writer);
			
			writer.Flush();
			fileStream.Flush();
			
			writer.Close();
			fileStream.Close();
		}
	}
	
	/// <summary>
	/// Record layout: the name, the module count, then for each module its name, key binding
	/// string, rotation as an int, and offset x and y. ReadBlueprint reads the fields back in this
	/// exact order.
	/// </summary>
	private void WriteBlueprint(BinaryWriter writer)
	{
		writer.Write(Name);
		writer.Write(blueprints.Count);
		
		foreach(ModuleBlueprint mod in blueprints)
		{
			writer.Write(mod.Blueprint.Name);
			writer.Write (mod.Blueprint.OldKeyBinding);
			writer.Write((int)mod.Blueprint.Rotation);
			writer.Write(mod.Offset.x);
			writer.Write(mod.Offset.y);
		}	
	}
	
	/// <summary>
	/// Every module gets the type name "Standard". The first record becomes the root through the
	/// constructor, which places it at Point.zero whatever offset was stored, and the rest are
	/// appended as read. At least one module record is required, because modules[0] is read.
	/// </summary>
	private static ShipBlueprint ReadBlueprint(BinaryReader reader)
	{
		var name = reader.ReadString();
		var moduleCount = reader.ReadInt32();
		
		var modules = new List<ModuleBlueprint>(moduleCount);
		
		for(int m = 0; m < moduleCount; ++m)
		{
			var typeName = "Standard";
			var moduleName = reader.ReadString();
			var buttonName = reader.ReadString();
			var rotation = (Rotation45)reader.ReadInt32();
			int offsetX = reader.ReadInt32();
			int offsetY = reader.ReadInt32();
			var module = new ShipModuleBlueprint(typeName, moduleName, buttonName, rotation);
			
			modules.Add(new ModuleBlueprint(module, new Point(offsetX, offsetY)));
		}
		
		var result = new ShipBlueprint(modules[0].Blueprint);
		
		for(int i = 1; i < modules.Count; ++i)
		{
			result.AddModule(modules[i]);
		}
		
		result.Name = name;
		
		return result;
	}
	
	private static ShipBlueprint PreKeyBindingReadBlueprint(BinaryReader reader)
	{
		var name = reader.ReadString();
		var moduleCount = reader.ReadInt32();
		
		var modules = new List<ModuleBlueprint>(moduleCount);
		
		for(int m = 0; m < moduleCount; ++m)
		{
			var typeName = "Standard";
			var moduleName = reader.ReadString();
			var buttonName = reader.ReadString();
			var rotation = (Rotation45)reader.ReadInt32();
			int offsetX = reader.ReadInt32();
			int offsetY = reader.ReadInt32();
			var module = new ShipModuleBlueprint(typeName, moduleName, buttonName, rotation);
			
			modules.Add(new ModuleBlueprint(module, new Point(offsetX, offsetY)));
		}
		
		var result = new ShipBlueprint(modules[0].Blueprint);
		
		for(int i = 1; i < modules.Count; ++i)
		{
			result.AddModule(modules[i]);
		}
		
		result.Name = name;
		
		return result;
	}

	/// <summary>
	/// Ordinal, case-insensitive match against DefaultShipName; a null name gives false.
	/// </summary>
	public static bool IsReadOnly( string shipName )
	{
		return string.Equals (shipName, ShipBlueprint.DefaultShipName, StringComparison.OrdinalIgnoreCase );
	}

	public static ShipBlueprint CreateFromScratch(ShipModuleBlueprint rootModule)
	{
		return new ShipBlueprint(rootModule);
	}

	/// <summary>
	/// Order-insensitive comparison: both null gives true, exactly one null gives false, and
	/// otherwise the counts must match and each lhs module must find an rhs module with the same
	/// offset for which ModuleEquals holds.
	/// </summary>
	public static bool IsSameShip(ShipBlueprint lhs, ShipBlueprint rhs)
	{
		if(lhs == null && lhs == rhs) { return true; }
		if(lhs == null || rhs == null) { return false; }
		
		if(lhs.blueprints.Count != rhs.blueprints.Count)
		{
			return false;
		}
		
		for(int i = 0; i < lhs.blueprints.Count; ++i)
		{
			var found = false;
			
			for(int j = 0; j < rhs.blueprints.Count; ++j)
			{
				var lhsBlueprint = lhs.blueprints[i];
				var rhsBlueprint = rhs.blueprints[j];
				if(lhsBlueprint.Offset == rhsBlueprint.Offset
					&& lhsBlueprint.Blueprint.ModuleEquals(rhsBlueprint.Blueprint))
				{
					found = true;
					break;
				}
			}
			
			if(!found)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Appends the entry as given, without cloning, unlike the public overload.
	/// </summary>
	private void AddModule(ModuleBlueprint moduleBlueprint)
	{
		blueprints.Add(moduleBlueprint);
	}
	
	private string GetFullSaveName()
	{
		return GetFullSaveName (Name);
	}
	
	/// <summary>
	/// "Falcon" maps to SaveLoadFolder + "Falcon.ship".
	/// </summary>
	private static string GetFullSaveName(string shipName)
	{
		return SaveLoadFolder + shipName + FileExtension;
	}
	
	/// <summary>
	/// Closing the BinaryReader also closes the stream it wraps.
	/// </summary>
	private static ShipBlueprint StreamToShipBlueprint( Stream stream )
	{
		BinaryReader reader = new BinaryReader (stream);
		
		var result = ReadBlueprint (reader);
		
		reader.Close();
		
		return result;
	}
	
	/// <summary>
	/// Looks for the Resources text asset under "Ships/" and returns null when it is absent.
	/// </summary>
	public static ShipBlueprint LoadDefaultShip()
	{
		string shipName = ShipAssetFolder + DefaultShipName + FileExtension;
			
		UnityEngine.Object resource = Resources.Load (shipName, typeof(TextAsset) );
		
		if( resource != null )
		{
			MemoryStream stream = new MemoryStream ((resource as TextAsset).bytes);
			return StreamToShipBlueprint( stream );
		}		
		
		return null;
	}
	
	public static ShipBlueprint LoadTutorialShip(string shipName)
	{
		string fullName = TutorialFolder + shipName + FileExtension;
			
		UnityEngine.Object resource = Resources.Load (fullName, typeof(TextAsset) );
		
		if( resource != null )
		{
			MemoryStream stream = new MemoryStream ((resource as TextAsset).bytes);
			return StreamToShipBlueprint( stream );
		}		
		
		return null;
	}
	
	/// <summary>
	/// Returns null when no file exists; a file holds one record with no revision or count header.
	/// </summary>
	public static ShipBlueprint LoadShipFromFile(string shipName)
	{
		var fullFileName = SaveLoadFolder + shipName + FileExtension;
		
		if(File.Exists(fullFileName))
		{
			using (var fileStream = File.OpenRead(fullFileName))
			{
				return StreamToShipBlueprint(fileStream);
			}
		}
		
		return null;
	}
}
