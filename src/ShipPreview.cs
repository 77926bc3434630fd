using System;
using System.Collections.Generic;
using UnityEngine;

public static class ShipPreview
{
	/// <summary>
	/// Moves the module to worldPosition only long enough to measure and render it, then puts it
	/// back where it was.
	/// </summary>
	public static void RenderModulePreview(RenderTexture target, Camera renderCamera, ShipModuleSB shipModule, Vector3 worldPosition)
	{
		List<GameObject> list = new List<GameObject>(1);
		Vector3 position = shipModule.transform.position;
		shipModule.transform.position = worldPosition;
		list.Add(shipModule.gameObject);
		Bounds shipBounds = ShipPreview.PreviewCalculateShipBounds(list);
		renderCamera.orthographic = true;
		ShipPreview.PreviewSetupCameraRT(target, renderCamera, shipBounds);
		shipModule.transform.position = position;
	}

	/// <summary>
	/// Builds a throwaway copy of the blueprint, renders it and destroys every created object; the
	/// copies exist only during this call.
	/// </summary>
	public static void RenderShipPreview(RenderTexture target, Camera renderCamera, ShipBlueprint shipBlueprint, Vector3 worldPosition)
	{
		List<GameObject> list = ShipPreview.PreviewCreateShip(shipBlueprint, worldPosition);
		Bounds shipBounds = ShipPreview.PreviewCalculateShipBounds(list);
		renderCamera.orthographic = true;
		ShipPreview.PreviewSetupCameraRT(target, renderCamera, shipBounds);
		foreach (GameObject obj in list)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	/// <summary>
	/// The render texture is sized from how large the ship looks through the game camera, so the
	/// game camera's target is swapped to the ship and restored before the preview render.
	/// </summary>
	public static void RenderShipPreview(Camera renderCamera, GameObject ship, SmoothCameraFollow gameCamera, out RenderTexture target, out Bounds shipBounds)
	{
		List<GameObject> gameObjects = ShipPreview.GetGameObjects(ship);
		shipBounds = ShipPreview.PreviewCalculateShipBounds(gameObjects);
		renderCamera.orthographic = true;
		Transform target2 = gameCamera.target;
		gameCamera.target = ship.transform;
		target = ShipPreview.CreateRenderTexture(shipBounds, gameCamera);
		gameCamera.target = target2;
		ShipPreview.PreviewSetupCameraRT(target, renderCamera, shipBounds);
	}

	/// <summary>
	/// Snaps the game camera to its wanted pose so the projection matches what the player would
	/// see. Size is twice the on-screen extent of the bounds, e.g. a 100x40 pixel span gives a
	/// 200x80 texture; a zero span gives a zero-sized texture.
	/// </summary>
	private static RenderTexture CreateRenderTexture(Bounds shipBounds, SmoothCameraFollow gameCamera)
	{
		gameCamera.transform.position = gameCamera.GetWantedPosition();
		gameCamera.transform.rotation = gameCamera.GetWantedRotation();
		Vector3 min = shipBounds.min;
		Vector3 vector = new Vector3(min.x, shipBounds.min.y, shipBounds.center.z);
		vector = gameCamera.camera.WorldToScreenPoint(vector);
		Vector3 max = shipBounds.max;
		Vector3 vector2 = new Vector3(max.x, shipBounds.max.y, shipBounds.center.z);
		vector2 = gameCamera.camera.WorldToScreenPoint(vector2);
		// The extent is truncated to an int before doubling, so the size is always even.
		int num = (int)(Math.Abs(vector2.x - vector.x)) * 2;
		int num2 = (int)(Math.Abs(vector2.y - vector.y)) * 2;
		RenderTexture result = new RenderTexture(num, num2, 24);
		result.format = RenderTextureFormat.ARGB32;
		result.isPowerOfTwo = false;
		result.useMipMap = false;
		result.Create();
		return result;
	}

	/// <summary>
	/// Fits the bounds into the texture's aspect: a wider-than-target ship is fitted by width,
	/// otherwise by height. E.g. a 256x128 texture (aspect 2) and 10x2 bounds (ratio 5) give a view
	/// height of 10/2 = 5, orthographicSize 2.5.
	/// </summary>
	private static void PreviewSetupCameraRT(RenderTexture target, Camera renderCamera, Bounds shipBounds)
	{
		int width = target.width;
		int height = target.height;
		float num = (float)width / (float)height;
		Vector3 size = shipBounds.size;
		float num2 = size.x / shipBounds.size.y;
		float num3;
		if (num2 >= num)
		{
			Vector3 size2 = shipBounds.size;
			num3 = size2.x / num;
		}
		else
		{
			Vector3 size3 = shipBounds.size;
			num3 = size3.y;
		}
		renderCamera.orthographicSize = num3 / 2f;
		// The camera sits 1 unit in front of min.z, so the near plane at 0.5 and far plane at
		// size.z + 2 cover the whole depth with a margin on each side.
		renderCamera.nearClipPlane = 0.5f;
		renderCamera.farClipPlane = shipBounds.size.z + 2f;
		Transform transform = renderCamera.transform;
		Vector3 position = new Vector3(shipBounds.center.x, shipBounds.center.y, shipBounds.min.z - 1f);
		transform.position = position;
		// The camera's own target texture is restored after rendering so the shared camera keeps
		// its usual output.
		RenderTexture targetTexture = renderCamera.targetTexture;
		renderCamera.targetTexture = target;
		renderCamera.Render();
		renderCamera.targetTexture = targetTexture;
	}

	/// <summary>
	/// Throws on an empty list because the first object's position seeds the bounds; that seed
	/// point is always included even if no renderer lies there.
	/// </summary>
	private static Bounds PreviewCalculateShipBounds(List<GameObject> previewShip)
	{
		Bounds result = new Bounds(previewShip[0].transform.position, Vector3.zero);
		foreach (GameObject gameObject in previewShip)
		{
			Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(Renderer));
			Component[] array = componentsInChildren;
			int j = 0;
			int num = array.Length;
			while (j < num)
			{
				Renderer renderer = (Renderer)array[j];
				Bounds bounds = renderer.bounds;
				Vector3 extents = bounds.extents;
				// Renderers that are flat along any axis are left out so they do not stretch the
				// bounds.
				if (!Mathf.Approximately(extents.x, 0f))
				{
					Bounds bounds2 = renderer.bounds;
					Vector3 extents2 = bounds2.extents;
					if (!Mathf.Approximately(extents2.y, 0f))
					{
						if (!Mathf.Approximately(renderer.bounds.extents.z, 0f))
						{
							result.Encapsulate(renderer.bounds);
						}
					}
				}
				j++;
			}
		}
		return result;
	}

	/// <summary>
	/// Cabins and modules are created through different builders; module ghosts are removed so they
	/// do not show up in the preview or its bounds.
	/// </summary>
	private static List<GameObject> PreviewCreateShip(ShipBlueprint shipBlueprint, Vector3 worldPosition)
	{
		List<GameObject> list = new List<GameObject>();
		foreach (object obj in shipBlueprint)
		{
			ShipBlueprint.ModuleBlueprint moduleBlueprint = (ShipBlueprint.ModuleBlueprint)obj;
			GameObject gameObject;
			if (moduleBlueprint.Blueprint.GetShipPartType() == ShipPart.Cabin)
			{
				ShipCabin shipCabin = moduleBlueprint.Blueprint.CreateShipBuilderCabin();
				gameObject = shipCabin.gameObject;
			}
			else
			{
				ShipModuleSB shipModuleSB = moduleBlueprint.Blueprint.CreateShipBuilderModule();
				shipModuleSB.DestroyGhost();
				gameObject = shipModuleSB.gameObject;
			}
			Vector3 worldOffset = ShipBuilderGrid.GetWorldOffset(moduleBlueprint.Offset);
			gameObject.transform.position = worldPosition + worldOffset;
			list.Add(gameObject);
		}
		// An empty blueprint would break the bounds calculation, which needs at least one object.
		if (list.Count == 0)
		{
			throw new Exception("Invalid blueprint (" + shipBlueprint.Name + "). No modules or cabins have been created.");
		}
		return list;
	}

	/// <summary>
	/// Only direct children are taken; renderers deeper down are still found by the bounds pass.
	/// </summary>
	private static List<GameObject> GetGameObjects(GameObject ship)
	{
		List<GameObject> list = new List<GameObject>(ship.transform.childCount);
		for (int i = 0; i < ship.transform.childCount; i++)
		{
			list.Add(ship.transform.GetChild(i).gameObject);
		}
		return list;
	}
}
