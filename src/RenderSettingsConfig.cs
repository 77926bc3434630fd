/*
 * Asset that snapshots scene render settings and applies them back. CreateFromRenderSettings makes
 * a new instance from the current settings. CopyToRenderSettings pushes the fog, ambient, skybox,
 * halo and flare values onto RenderSettings.
 */
using UnityEngine;

public class RenderSettingsConfig : ScriptableObject
{
	public bool fog = false;
	public Color fogColor;
	public float fogDensity;
	public Color ambientLight;
	public Material skybox = null;
	public float haloStrength;
	public float flareStrength;
	public Texture2D haloTexture = null;
	public Texture2D spotCookie = null;
	
	public void CopyToRenderSettings()
	{
		RenderSettings.fog = this.fog;
		RenderSettings.fogColor = this.fogColor;
		RenderSettings.fogDensity = this.fogDensity;
		RenderSettings.ambientLight = this.ambientLight;
		RenderSettings.skybox = this.skybox;
		RenderSettings.haloStrength = this.haloStrength;
		RenderSettings.flareStrength = this.flareStrength;
	}
	
	/// <summary>
	/// The instance is created with ScriptableObject.CreateInstance and is not saved as an asset
	/// here.
	/// </summary>
	public static RenderSettingsConfig CreateFromRenderSettings()
	{
		RenderSettingsConfig result = ScriptableObject.CreateInstance<RenderSettingsConfig>();
		result.CopyFromRenderSettings();
		return result;
	}
	
	public void CopyFromRenderSettings()
	{
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogDensity = RenderSettings.fogDensity;
		ambientLight = RenderSettings.ambientLight;
		skybox = RenderSettings.skybox;
		haloStrength = RenderSettings.haloStrength;
		flareStrength = RenderSettings.flareStrength;
	}	
}
