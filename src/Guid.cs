/*
 * Gives each component a System.Guid and records it in a static table shared by all instances.
 * Start calls ObtainGuid. Only in the editor and outside play mode, ObtainGuid assigns a guid,
 * registers it, or replaces it when it clashes with another live component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Core/Guid")]
[ExecuteInEditMode]
public partial class Guid : MonoBehaviour
{
	/// <summary>
	/// Static, so one table spans every instance and outlives scene changes within the session.
	/// </summary>
	public static Dictionary<System.Guid, Guid> guidTable = new Dictionary<System.Guid, Guid>();
	public System.Guid guid;
	public byte[] guidArray;
	
	void Awake ()
	{
		ReloadGuid();
	}
	
	void Start ()
	{
		ObtainGuid();
	}
	
	public void GenerateGuid()
	{
		System.Guid newGuid;
		newGuid = System.Guid.NewGuid();
		
		// Drawing again until the guid is non-empty and unused means the Add below cannot throw on
		// a duplicate key.
		while(newGuid == System.Guid.Empty || newGuid == default(System.Guid) || guidTable.ContainsKey(newGuid))
		{
			newGuid = System.Guid.NewGuid();
		}

		guid = newGuid;
		// The byte form is kept in step with guid every time a guid is generated.
		guidArray = guid.ToByteArray();
		
		guidTable.Add(guid, this);
	}
	
	// Only unique guids in edit time in the map file.
	void ObtainGuid()
	{
		if (InEditor())
		{
			if (guid == System.Guid.Empty || guid == default(System.Guid))
			{
				GenerateGuid();
			}
			else if (!guidTable.ContainsKey(guid))
			{
				guidTable.Add(guid, this);
			}
			else if (guidTable.ContainsKey(guid))
			{					
				Guid owner = guidTable[guid];
				// Unity's == also reports a destroyed object as null, so a stale entry is taken
				// over by this component instead of forcing a new guid.
				if (owner == null)
				{
					guidTable[guid] = this;
				}
				else
				{
					// When a different live component already owns the guid, the existing entry
					// stays with that owner and this component moves to a fresh guid.
					if (owner != this)
					{
						if (Debug.isDebugBuild)
						{
							Debug.Log(string.Format("Duplicate guid detected on {0} and {1}, generating new guid...", this.name, owner.name));
						}
						
						// generate new guid
						GenerateGuid();
					}
				}
			}
		}
	}
	
	private static bool InEditor()
	{
		return (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) && !Application.isPlaying;
	}
}
