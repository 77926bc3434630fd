/*
 * Renders orthographic preview images of ships into render textures. Each entry point gathers
 * GameObjects (a single module moved to a position, parts built from a blueprint, or a live ship's
 * children) and computes their combined renderer bounds. PreviewSetupCameraRT then fits the camera
 * to those bounds, renders once and restores the camera's previous target texture. The blueprint
 * path destroys the parts it built, and the module path puts the module back. The live-ship path
 * also sizes a new texture from how large the ship appears through the game camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ShipPreview
{
	public static void RenderModulePreview(RenderTexture target, Camera renderCamera, ShipModuleSB shipModule, Vector3 worldPosition)
	{
		List<GameObject> previewShip = new List<GameObject>(1);
		Vector3 position = shipModule.transform.position;
		// Moves the module temporarily so that bounds and rendering use worldPosition; its
		// original position is restored after rendering.
		shipModule.transform.position = worldPosition;
		previewShip.Add(shipModule.gameObject);
		Bounds shipBounds = ShipPreview.PreviewCalculateShipBounds(previewShip);
		renderCamera.orthographic = true;
		ShipPreview.PreviewSetupCameraRT(target, renderCamera, shipBounds);
		shipModule.transform.position = position;
	}

	public static void RenderShipPreview(RenderTexture target, Camera renderCamera, ShipBlueprint shipBlueprint, Vector3 worldPosition)
	{
		List<GameObject> previewShip = ShipPreview.PreviewCreateShip(shipBlueprint, worldPosition);
		Bounds shipBounds = ShipPreview.PreviewCalculateShipBounds(previewShip);
		renderCamera.orthographic = true;
		ShipPreview.PreviewSetupCameraRT(target, renderCamera, shipBounds);
		foreach (GameObject part in previewShip)
		{
			// Object.Destroy takes effect at the end of the frame, after the render above has
			// already happened.
			UnityEngine.Object.Destroy(part);
		}
	}

	public static void RenderShipPreview(Camera renderCamera, GameObject ship, SmoothCameraFollow gameCamera, out RenderTexture target, out Bounds shipBounds)
	{
		List<GameObject> gameObjects = ShipPreview.GetGameObjects(ship);
		shipBounds = ShipPreview.PreviewCalculateShipBounds(gameObjects);
		renderCamera.orthographic = true;
		// The follow camera targets the ship only while its wanted pose is computed; its old
		// target is then restored.
		Transform oldTarget = gameCamera.target;
		gameCamera.target = ship.transform;
		target = ShipPreview.CreateRenderTexture(shipBounds, gameCamera);
		gameCamera.target = oldTarget;
		ShipPreview.PreviewSetupCameraRT(target, renderCamera, shipBounds);
	}

	private static RenderTexture CreateRenderTexture(Bounds shipBounds, SmoothCameraFollow gameCamera)
	{
		// Snaps the game camera to its wanted pose so the projection below matches where it would
		// settle; the camera is left at that pose.
		gameCamera.transform.position = gameCamera.GetWantedPosition();
		gameCamera.transform.rotation = gameCamera.GetWantedRotation();
		Vector3 screenMin = new Vector3(shipBounds.min.x, shipBounds.min.y, shipBounds.center.z);
		screenMin = gameCamera.camera.WorldToScreenPoint(screenMin);
		Vector3 screenMax = new Vector3(shipBounds.max.x, shipBounds.max.y, shipBounds.center.z);
		screenMax = gameCamera.camera.WorldToScreenPoint(screenMax);
		// The texture is twice the on-screen pixel extent of the bounds at their centre depth,
		// truncated before doubling. E.g. corners 150.7 px apart in x and 80 px apart in y give
		// 300 × 160.
		int width = (int)(Math.Abs(screenMax.x - screenMin.x)) * 2;
		int height = (int)(Math.Abs(screenMax.y - screenMin.y)) * 2;
		RenderTexture result = new RenderTexture(width, height, 24);
		result.format = RenderTextureFormat.ARGB32;
		result.isPowerOfTwo = false;
		result.useMipMap = false;
		result.Create();
		return result;
	}

	private static void PreviewSetupCameraRT(RenderTexture target, Camera renderCamera, Bounds shipBounds)
	{
		int width = target.width;
		int height = target.height;
		float targetAspect = (float)width / height;
		float shipAspect = shipBounds.size.x / shipBounds.size.y;
		float viewHeight;
		// Fits the bounds into the target aspect: a wider ship fills the width, a taller one the
		// height. With a 200×100 target (aspect 2), a 10×2 ship gives view height 5
		// (orthographicSize 2.5), while a 4×4 ship gives view height 4.
		if (shipAspect >= targetAspect)
		{
			viewHeight = shipBounds.size.x / targetAspect;
		}
		else
		{
			viewHeight = shipBounds.size.y;
		}
		renderCamera.orthographicSize = viewHeight / 2f;
		// The camera sits 1 unit before min.z, so the bounds lie between 1 and size.z + 1 in
		// depth, inside the 0.5 to size.z + 2 clip range. Only the position is set, so the camera
		// must already face +z.
		renderCamera.nearClipPlane = 0.5f;
		renderCamera.farClipPlane = shipBounds.size.z + 2f;
		Transform transform = renderCamera.transform;
		Vector3 position = new Vector3(shipBounds.center.x, shipBounds.center.y, shipBounds.min.z - 1f);
		transform.position = position;
		// The previous target is saved and restored so the camera's normal output is left
		// unchanged.
		RenderTexture targetTexture = renderCamera.targetTexture;
		renderCamera.targetTexture = target;
		renderCamera.Render();
		renderCamera.targetTexture = targetTexture;
	}

	private static Bounds PreviewCalculateShipBounds(List<GameObject> previewShip)
	{
		// Starts as a zero-size box at the first object's position, so that point is always
		// included; an empty list throws here.
		Bounds result = new Bounds(previewShip[0].transform.position, Vector3.zero);
		foreach (GameObject part in previewShip)
		{
			Component[] componentsInChildren = part.GetComponentsInChildren(typeof(Renderer));
			int j = 0;
			int count = componentsInChildren.Length;
			while (j < count)
			{
				Renderer renderer = (Renderer)componentsInChildren[j];
				// Renderers that are flat along any axis (extent near zero) are left out of the
				// bounds.
				if (!Mathf.Approximately(renderer.bounds.extents.x, 0f))
				{
					if (!Mathf.Approximately(renderer.bounds.extents.y, 0f))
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

	private static List<GameObject> PreviewCreateShip(ShipBlueprint shipBlueprint, Vector3 worldPosition)
	{
		List<GameObject> previewShip = new List<GameObject>();
		// The blueprint is enumerated untyped, and each entry is cast to ModuleBlueprint.
		foreach (object entry in shipBlueprint)
		{
			ShipBlueprint.ModuleBlueprint moduleBlueprint = (ShipBlueprint.ModuleBlueprint)entry;
			GameObject part;
			if (moduleBlueprint.Blueprint.GetShipPartType() == ShipPart.Cabin)
			{
				ShipCabin shipCabin = moduleBlueprint.Blueprint.CreateShipBuilderCabin();
				part = shipCabin.gameObject;
			}
			else
			{
				ShipModuleSB shipModuleSB = moduleBlueprint.Blueprint.CreateShipBuilderModule();
				shipModuleSB.DestroyGhost();
				part = shipModuleSB.gameObject;
			}
			// Converts the grid offset to world space and adds it to worldPosition.
			Vector3 worldOffset = ShipBuilderGrid.GetWorldOffset(moduleBlueprint.Offset);
			part.transform.position = worldPosition + worldOffset;
			previewShip.Add(part);
		}
		// An empty blueprint throws here, which also keeps PreviewCalculateShipBounds from reading
		// an empty list.
		if (previewShip.Count == 0)
		{
			throw new Exception("Invalid blueprint (" + shipBlueprint.Name + "). No modules or cabins have been created.");
		}
		return previewShip;
	}

	private static List<GameObject> GetGameObjects(GameObject ship)
	{
		// Only direct children are collected; the renderers below them are still found by
		// GetComponentsInChildren in the bounds pass.
		List<GameObject> children = new List<GameObject>(ship.transform.childCount);
		for (int i = 0; i < ship.transform.childCount; i++)
		{
			children.Add(ship.transform.GetChild(i).gameObject);
		}
		return children;
	}
}
