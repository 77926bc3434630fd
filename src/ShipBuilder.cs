using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipBuilder : MonoBehaviour
{
	public Color BackgroundColor;
	public RenderSettingsConfig RenderSettings;
	public ShipBuilderGuiSetup GuiSetup;
	public ShipBuilderController Controller;
	public ShipBuilderGrid Grid;
	public GameObject GeneratedObjectsFolder;
	public GUISkin shipBuilderSkin;
	public bool DrawGizmos = true;
	
	public Transform BackgroundObject;
	public Transform BackgroundDimObject;
	
	public Sound EnterSound;
	public Sound ConfirmSound;
	public Sound SelectSound;
	public Sound CancelSound;
	
	private RepairPod activeRepairPod;
	private SmoothCameraFollow followingCamera;
	private List<Light> toggledLights = new List<Light>();
	
	private bool inBuildMode;
	public bool InBuildMode
	{
		get { return inBuildMode; }
	}
	
	private ShipBuilderGui gui;
	private Action<ShipBlueprint> buildingDoneCallback;
	
	private ITutorialScript activeTutorial;
	
	public bool StartedFromMenu
	{
		get { return buildingDoneCallback != null; }
	}
	
	private RenderSettingsConfig oldRenderSettings;
	

	
	private Texture2D backgroundTexture;
	private Camera activeCamera;
	private Color oldBackgroundColor;
	
	public ShipBuilderModuleTracker ModuleTracker
	{
		get { return Profiles.ModuleTracker; }
	}
	
	
	void Start()
	{
		PositionModulesWithGrid();
	}
	
	
	private List<ShipBuilderModuleTracker.Module> PositionModulesWithGrid()
	{
		List<ShipBuilderModuleTracker.Module> modules = this.UpdateFromProfile();
		for (int i=0; i<modules.Count; ++i)
		{
			Transform t = modules[i].ShipModule.transform;
			// Modules are parked left of the grid, 10 units apart, starting 50 units out: the
			// third module (i = 2) sits at x offset -70 from the lower-left corner.
			Vector3 offset = new Vector3(i * (-10) - 50f, 0f, 0f);
			t.position = Controller.Grid.LowerLeftCorner() + offset;
		}
		
		return modules;
	}
	
	public void EnterBuilderMode(RepairPod repairPod, ShipIdentifier ship, ITutorialScript tutorial, Texture2D background)
	{
		if (background == null)
		{
			throw new ArgumentNullException("background");
		}
		
		activeTutorial = tutorial;
		backgroundTexture = background;
		
		activeRepairPod = repairPod;						// Needed if we want to build the ship
		followingCamera = ship.FollowingCamera;
		
		
		// SetupCamera must run before PositionModulesWithGrid and CreateGui, because both the GUI
		// and the background rely on activeCamera being set.
		SetupCamera();
		
		// The camera target is cleared before the ship is destroyed so the follow script never
		// tracks a destroyed object.
		ship.FollowingCamera.target = null;
		Destroy(ship.gameObject);
		
		List<ShipBuilderModuleTracker.Module> modules = PositionModulesWithGrid();
		
		Controller.EnterShipBuilder(ship.Blueprint);
		
		Cursor.Visible = true;
		Cursor.CursorType = Cursor.Type.Normal;
		inBuildMode = true;
		gui = new ShipBuilderGui(this);
		gui.Controller = this.Controller;
		gui.Grid = this.Grid;
		gui.CreateGui(shipBuilderSkin, modules, activeCamera);
		
		InitializeTutorial();
		
		SetRenderSettings();
		
		SetLights();
		SetupBackgroundObject();
		EnterSound.Play();
	}

	private void SetupBackgroundObject()
	{
		// Set the render texture to the BackgroundObject plane
		BackgroundObject.renderer.material.SetTexture("_MainTex", backgroundTexture);
		UpdateBackgroundObject();
	}
	
	
	/// Returns a texture with an image of what's currently being rendered by
	/// the specified camera
	public Texture2D RenderBackgroundImage(Camera activeCamera)
	{
		int width = Screen.width;
		int height = Screen.height;
		
		// The effect is attached only for this single render and removed afterwards, so later
		// frames are unaffected.
		BlurEffect blurEffect = activeCamera.gameObject.AddComponent<BlurEffect>();
		
		// Let's try this on a render texture
		RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32);
		
		// Render
		RenderTexture savedRenderTexture = activeCamera.targetTexture;
		activeCamera.targetTexture = renderTexture;
		activeCamera.Render();
		// The camera's own target is put back straight after rendering so normal drawing continues
		// to its usual output.
		activeCamera.targetTexture = savedRenderTexture;
		
		// Read from the render texture
		RenderTexture.active = renderTexture;
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, renderTexture.useMipMap);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		// Clearing the active render texture before release keeps later reads from pointing at a
		// freed texture.
		RenderTexture.active = null; // added to avoid errors 
		RenderTexture.ReleaseTemporary(renderTexture);
		
		// Cleanup
		Destroy(blurEffect);
		
		return texture;
	}

	private void UpdateBackgroundObject()
	{
		// Update the BackgroundObject position and scale according to the current camera
		float aspectRatio = GarlavexWidgetManager.Width / GarlavexWidgetManager.Height;
		float height = activeCamera.orthographicSize * 2;
		float width = height * aspectRatio;
		Vector3 backgroundScale = new Vector3(width, height, 1f);
		
		Vector3 backgroundPosition = new Vector3(activeCamera.transform.position.x, activeCamera.transform.position.y, BackgroundObject.position.z);
		
		BackgroundObject.localScale = backgroundScale;
		BackgroundObject.position = backgroundPosition;
		
		if (BackgroundDimObject != null)
		{
			BackgroundDimObject.localScale = backgroundScale;
			// The dim plane is placed one unit nearer on z so it draws over the background image.
			BackgroundDimObject.position = backgroundPosition - new Vector3(0f, 0f, 1f);
		}
	}
	
	
	private void SetRenderSettings()
	{
		// Only change some if we should
		if (RenderSettings != null)
		{
			// Entering twice without exiting would otherwise leak the earlier snapshot; the newest
			// capture always wins.
			if (oldRenderSettings != null)
			{
				Destroy(oldRenderSettings);
				oldRenderSettings = null;
			}
			
			oldRenderSettings = RenderSettingsConfig.CreateFromRenderSettings();
			RenderSettings.CopyToRenderSettings();
		}
	}
	
	
	/// Helper method to turn off all in-scene lights not being used by the shipbuilder
	private void SetLights()
	{
		// Get all lights in the game, then get the ones in the shipbuilder
		// Toggle off all that aren't in the shipbuilder and store the toggles
		// so that we can be sure to turn them back on afterwards
		
		UnityEngine.Object[] sceneObjects = FindObjectsOfType(typeof(Light));
		Component[] shipBuilderLights = GetComponentsInChildren(typeof(Light), true);
		
		foreach (Light sceneLight in sceneObjects)
		{
			bool isShipBuilderLight = false;
			foreach (Light shipBuilderLight in shipBuilderLights)
			{
				if (sceneLight == shipBuilderLight)
				{
					isShipBuilderLight = true;
					break;
				}
			}
			
			// Lights that are already off are left out, so the restore step does not turn them on.
			if (!isShipBuilderLight && sceneLight.enabled)
			{
				sceneLight.enabled = false;
				toggledLights.Add(sceneLight);
			}
		}
		
		// Turn on all lights inside the shipbuilder
		foreach (Light shipBuilderLight in shipBuilderLights)
		{
			if (!shipBuilderLight.enabled)
			{
				shipBuilderLight.enabled = true;
				// Only builder lights that were off are recorded, so the restore step turns off
				// exactly those and leaves already-lit ones on.
				toggledLights.Add(shipBuilderLight);	
			}
		}
	}
	
	/// Restores all in-scene lights toggled off when the shipbuilder was
	/// set up to what they were before setup
	private void RestoreLights()
	{
		foreach (Light light in toggledLights)
		{
			if (light != null)
			{
				// Each toggled light had its enabled flag flipped on entry, so flipping it again
				// returns it to its prior state. Lights destroyed while building are skipped.
				light.enabled = !light.enabled;
			}
		}
		
		toggledLights.Clear();
	}
	
	private void RestoreRenderSettings()
	{
		// Only change some if we should
		if (RenderSettings != null)
		{
			// This assumes SetRenderSettings ran first with the same non-null RenderSettings,
			// otherwise oldRenderSettings is null here.
			oldRenderSettings.CopyToRenderSettings();
		}

		if (oldRenderSettings != null)
		{
			Destroy(oldRenderSettings);
			oldRenderSettings = null;
		}
	}
	
	/// <summary>
	/// Menu entry: with a null blueprint the default ship is loaded, and a tutorial renames the
	/// design to "Tutorial".
	/// </summary>
	public void EnterBuilderMode(Action<ShipBlueprint> buildingDoneCallback, ShipBlueprint blueprint, ITutorialScript tutorial, bool unlimitedModules, Texture2D background)
	{
		if (background == null)
		{
			throw new ArgumentNullException("background");
		}
		
		this.buildingDoneCallback = buildingDoneCallback;
		activeTutorial = tutorial;
		backgroundTexture = background;
		
		activeRepairPod = null;
		followingCamera = null;
	
		activeCamera = Camera.main;
		// Camera.main must exist here; unlike the ship path, the background colour is left
		// unchanged.
		activeCamera.orthographic = true;
		
		ModuleTracker.UnlimitedModules = unlimitedModules;
		
		// Unlike the ship path, the background is set up before the GUI exists.
		SetupBackgroundObject();
		
		List<ShipBuilderModuleTracker.Module> modules = this.PositionModulesWithGrid();
		
		if (blueprint == null)
		{
			blueprint = ShipBlueprint.LoadDefaultShip();
		}
		
		if (activeTutorial != null)
		{
			blueprint.Name = "Tutorial";
		}
		
		Controller.EnterShipBuilder(blueprint);
		
		Cursor.Visible = true;
		Cursor.CursorType = Cursor.Type.Normal;
		inBuildMode = true;
		gui = new ShipBuilderGui(this);
		gui.Controller = this.Controller;
		gui.Grid = this.Grid;
		gui.CreateGui(shipBuilderSkin, modules, activeCamera);
		
		
		InitializeTutorial();
		
		SetRenderSettings();
		
		SetLights();
		
		EnterSound.Play();
	}
	
	internal void ExitBuilderMode()
	{
		inBuildMode = false;
		
		ModuleTracker.UnlimitedModules = false;
		
		var blueprint = this.Controller.ExitShipBuilder();
		// The name comes from the GUI's copy rather than the controller's result, so edits made
		// through the GUI are kept.
		blueprint.Name = this.gui.safeCopy.Name;
		blueprint.Saved = Controller.GetCurrentBlueprint().Saved;
		
		// A pod is present only when entered from a live ship; menu entry clears it and reports
		// through the callback instead.
		if (activeRepairPod != null)
		{
			activeRepairPod.ConstructShip(blueprint, followingCamera);
		}
		
		RestoreCamera();
		
		Cursor.Visible = false;
		Cursor.CursorType = Cursor.Type.Normal;
		
		// CleanupTutorial may already have run through OnTutorialDone; here it runs again whenever
		// a tutorial is set.
		if (activeTutorial != null)
		{
			CleanupTutorial();
		}
		
		gui.DestroyGui();
		gui = null;
		
		RestoreRenderSettings();
		RestoreLights();
		
		// The callback runs last, after camera, lights and render settings are restored, so its
		// receiver sees the normal scene state.
		if (buildingDoneCallback != null)
		{
			buildingDoneCallback(blueprint);
		}
	}

	private void SetupCamera()
	{
		followingCamera.target = null;
		activeCamera = followingCamera.gameObject.camera;
		oldBackgroundColor = activeCamera.backgroundColor;
		activeCamera.backgroundColor = BackgroundColor;
		activeCamera.orthographic = true;
	}

	private void RestoreCamera()
	{
		if (followingCamera != null)
		{
			Camera camera = followingCamera.gameObject.camera;
			camera.orthographic = false;
			camera.backgroundColor = oldBackgroundColor;
		}
		else
		{
			Camera.main.orthographic = false;
		}
	}

	private void Update()
	{
		RepairPod.ConsumedInput = inBuildMode;
		if (!inBuildMode)
		{
			return;
		}
		
		UpdateBackgroundObject();
		
		if (activeTutorial != null)
		{
			activeTutorial.Update();
		}
		
		gui.Update();
	}
	
	
	private void OnDrawGizmos()
	{
		// Controller and its grid can be unassigned in the editor, so gizmos are skipped then.
		if (!DrawGizmos || Controller == null || Controller.Grid == null)
		{
            return;
		}
		
        Gizmos.color = Color.blue;
		Vector3 center = Controller.Grid.transform.position;
		Vector3 size = new Vector3(42f, 42f, 2f);
        Gizmos.DrawCube(center, size);
	}
	
	
	/// Return a list of modules that describes the current content of the module trackers.
	private List<ShipBuilderModuleTracker.Module> UpdateFromProfile()
	{
		return Profiles.GetAvailableModules();
	}
	
	private void InitializeTutorial()
	{
		if (activeTutorial == null)
		{
			return;
		}
		
		activeTutorial.Controller = Controller;
		activeTutorial.Grid = Grid;
		activeTutorial.GUI = gui;
		
		// The exit hotkey stays off until the tutorial finishes or the builder closes.
		gui.DisableExitHotKey = true;

		activeTutorial.OnTutorialDone += OnTutorialDone;
		activeTutorial.Initialize();
		
		// The tutorial design starts unsaved and unnamed so it is not mistaken for a stored file.
		gui.Controller.GetCurrentBlueprint().Saved = false;
		gui.Controller.GetCurrentBlueprint().Name = string.Empty;
		
		// Since the blueprint is not saved, we need to make sure that the CurrentFile is null as well
		gui.lastFilename = null;
	}
	
	private void OnTutorialDone()
	{
		CleanupTutorial();
	}
	
	private void CleanupTutorial()
	{
		// Unsubscribing first prevents a second cleanup if the tutorial raises done again.
		activeTutorial.OnTutorialDone -= OnTutorialDone;
		activeTutorial.Cleanup();
		gui.DisableExitHotKey = false;
	}
}
