/*
 * Toolbar button for one ship module whose icon is a live render: a hidden orthographic camera
 * placed in front of the module draws into a 64-pixel render texture, which becomes the button's
 * image. Each GUI pass it writes a positioned tooltip, renders the camera, then draws the button
 * and, unless modules are unlimited, the available count over it. The owner must call Cleanup to
 * destroy the camera object and release the texture.
 */
using System;
using UnityEngine;

public class GarlavexToolItem : GarlavexRepeatButton
{
    public GUIStyle TextOverlayStyle;

    public GUIStyle TextOverlayStyleDisabled;

    public ShipBuilderModuleTracker.Module Module;

    private Camera guiCamera;
    private GameObject cameraObject;

    private RenderTexture renderTexture;

    private int RenderTextureSize = 64;

    public float CameraOffset = -10f;

    public float CameraCabinOrthographicSize = 2f;

    public GarlavexToolItem(ShipBuilderModuleTracker.Module module)
    {
        this.Module = module;
        this.cameraObject = new GameObject("GUICameraToolTip");
        this.guiCamera = this.cameraObject.AddComponent(typeof(Camera)) as Camera;
        // The camera is disabled so it draws only when UpdateGUI calls Render, and the clear
        // background leaves the icon transparent around the module.
        this.guiCamera.enabled = false;
        this.guiCamera.orthographic = true;
        this.guiCamera.clearFlags = CameraClearFlags.Color;
        this.guiCamera.backgroundColor = Color.clear;
        this.renderTexture = new RenderTexture(this.RenderTextureSize, this.RenderTextureSize, 24);
        this.guiCamera.targetTexture = this.renderTexture;
        Vector3 cameraPosition = this.Module.ShipModule.transform.position;
        // Field initializers run before this body, so the -10 offset and the orthographic size of
        // 2 are the values used here; changing those fields later does not move the camera.
        cameraPosition.z += this.CameraOffset;
        this.guiCamera.transform.position = cameraPosition;
        this.guiCamera.orthographicSize = this.CameraCabinOrthographicSize;
        content = new GUIContent(this.renderTexture);
        Pressed += new ButtonEvent(this.OnPress);
        Repeat += new ButtonEvent(this.GarlavexToolItem_Repeat);
        Released += new ButtonEvent(this.GarlavexToolItem_Released);
    }

    private void GarlavexToolItem_Released(IGarlavexWidget sender)
    {
    }

    private void GarlavexToolItem_Repeat(IGarlavexWidget sender)
    {
    }

    private void OnPress(IGarlavexWidget sender)
    {
    }

    private void SetToolTip()
    {
        // Anchors the tooltip 8 units right of the button's right edge, top-aligned: a button at
        // (100, 50, 64, 64) gives (172, 50). Unclip then turns that point into coordinates outside
        // the current GUI clip.
        Vector2 local = new Vector2((position.x + position.width) + 8f, position.y);
        Vector2 unclipped = GUIClip.Unclip(local);
        Point point = new Point((int) unclipped.x, (int) unclipped.y);
        // Header "2:(x, y);" marks a GUIModule tooltip at that point; GarlavexToolTip splits on ';' and
        // ':' to read it back.
        string header = (int)TooltipType.GUIModule + ":" + point + ";";
        this.content.tooltip = header + this.Module.ShipModule.Tooltip;
    }

    public override void UpdateGUI()
    {
        this.SetToolTip();
        this.guiCamera.Render();
        if (Profiles.ModuleTracker.UnlimitedModules)
        {
            this.allowEvents = true;
            base.UpdateGUI();
        }
        else
        {
            string countText = this.Module.ExpectedAvailable.ToString();
            // allowEvents is set before drawing in each pass, so this pass's button sees the
            // current availability; at zero or fewer the count uses the disabled style.
            if (this.Module.ExpectedAvailable > 0)
            {
                this.allowEvents = true;
                base.UpdateGUI();
                GUI.Label(position, countText, this.TextOverlayStyle);
            }
            else
            {
                this.allowEvents = false;
                base.UpdateGUI();
                GUI.Label(position, countText, this.TextOverlayStyleDisabled);
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public void Cleanup()
    {
        UnityEngine.Object.Destroy(this.cameraObject);
        this.renderTexture.Release();
    }
}
