/*
 * Builds in-game ship objects from a blueprint by instantiating the "Ship" prefab at the origin
 * and creating one child module per blueprint entry, placed at its grid offset converted by
 * ShipBuilderGrid. The assembled ship is then raised so that its lowest renderer edge lands at the
 * requested y, z is set to 0, and Build runs only after every module is parented and the ship is
 * moved. CreateShip also records the blueprint and height offset on a ShipIdentifier, while
 * CreateShipForStartEffect returns the bare GameObject and hands the offset back through an out
 * parameter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShipAssembler
{
	/// <summary>
	/// Reuses a ShipIdentifier already on the prefab or adds one, then stores the blueprint and the
	/// lift applied.
	/// </summary>
	public static ShipIdentifier CreateShip(ShipBlueprint shipBlueprint, Vector3 position)
	{
		CompositeBuilder builder = CreateShipObject();
		
		List<ShipModule> modules = new List<ShipModule>();
		
		foreach(ShipBlueprint.ModuleBlueprint module in shipBlueprint)
		{
			var moduleObj = module.Blueprint.CreateInGameModule(builder.transform);
			
			// A local position keeps each module fixed relative to the ship root when the root is
			// moved later.
			moduleObj.transform.localPosition = ShipBuilderGrid.GetWorldOffset(module.Offset);
			
			modules.Add(moduleObj);
		}
		
		var identifier = builder.GetComponent<ShipIdentifier>();
		
		if(identifier == null)
		{
			identifier = builder.gameObject.AddComponent<ShipIdentifier>();
		}
		
		identifier.Blueprint = shipBlueprint;
		
		// Measured while the root still sits at the origin, so the result is the distance from
		// there down to the lowest renderer.
		float height = GetHeightOffset(builder.transform.position.y, modules);

		builder.transform.position = new Vector3(position.x, position.y + height, 0);
		
		identifier.OffsetY = height;
		
		builder.Build();
		
		return identifier;
	}
	
	public static GameObject CreateShipForStartEffect(ShipBlueprint shipBlueprint, Vector3 position, out float heightOffset)
	{
		CompositeBuilder builder = CreateShipObject();
		
		List<ShipModule> modules = new List<ShipModule>();
		
		foreach(ShipBlueprint.ModuleBlueprint module in shipBlueprint)
		{
			var moduleObj = module.Blueprint.CreateInGameModule(builder.transform);
			
			moduleObj.transform.localPosition = ShipBuilderGrid.GetWorldOffset(module.Offset);
			
			modules.Add(moduleObj);
		}
		
		float height = GetHeightOffset(builder.transform.position.y, modules);

		builder.transform.position = new Vector3(position.x, position.y + height, 0);
		
		builder.Build();
		heightOffset = height;
		return builder.gameObject;
	}
	
	/// <summary>
	/// Starts from objectY and lowers the floor to each renderer's bounds minimum. With objectY 0
	/// and bottoms of -1.5 and -0.5, the bottom is -1.5 and the result is 1.5. If everything lies
	/// above objectY the result is 0. A module without its own renderer contributes all of its
	/// child renderers instead.
	/// </summary>
	public static float GetHeightOffset(float objectY, List<ShipModule> modules)
	{
		float shipObjectBottom = objectY;
		
		foreach(var module in modules)
		{
			if(module.renderer == null)
			{
				var renderers = module.GetComponentsInChildren(typeof(Renderer));
				
				foreach(Renderer renderer in renderers)
				{
					shipObjectBottom = Math.Min(shipObjectBottom, renderer.bounds.min.y);
				}
			}
			else
			{
				shipObjectBottom = Math.Min(shipObjectBottom, module.renderer.bounds.min.y);
			}
		}
		
		return objectY - shipObjectBottom;
	}
	
	/// <summary>
	/// Instantiates the prefab at the origin with no rotation and returns its CompositeBuilder, or
	/// null when the prefab has none.
	/// </summary>
	private static CompositeBuilder CreateShipObject()
	{
		var shipPrefab = Resources.Load("Ship");
		
		var result = GameObject.Instantiate(shipPrefab, Vector3.zero, Quaternion.identity)
			as GameObject;
		
		var builder = result.GetComponent(typeof(CompositeBuilder))
			as CompositeBuilder;

		return builder;
	}
}
