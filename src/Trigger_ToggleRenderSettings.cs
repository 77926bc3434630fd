/*
 * On any trigger entry, fades the scene fog and ambient light colors from their stored old values
 * to new ones over frames. When a fade ends, old and new swap, so the next entry fades back,
 * toggling between the two color sets.
 */
using UnityEngine;
[AddComponentMenu("Triggers/Toggle Render Settings")]
public class Trigger_ToggleRenderSettings : MonoBehaviour {
	
	public Color NewFogColor;
    internal Color OldFogColor;
    internal Color CurrentFogColor;

    public Color NewAmbientLightColor;
    internal Color OldAmbientLightColor;
    internal Color CurrentAmbientLightColor;
	internal bool DoFade =false;
	public float FadeSpeed = 1f;
	internal float FadeCounter =0f;

	// Use this for initialization
	void Start () 
	{
        OldFogColor = RenderSettings.fogColor;
        CurrentFogColor = OldFogColor;
        OldAmbientLightColor = RenderSettings.ambientLight;
        CurrentAmbientLightColor = OldAmbientLightColor;
	}
	void Update()
	{
		if(DoFade == true)
        {
          // FadeCounter advances once per frame, so a fade takes about 1 / FadeSpeed seconds.
          if(FadeCounter < 1)
            {
                FadeCounter = FadeCounter + (Time.deltaTime*FadeSpeed);
                CurrentFogColor = Color.Lerp(OldFogColor, NewFogColor, FadeCounter);
                RenderSettings.fogColor = CurrentFogColor;
                 
                CurrentAmbientLightColor = Color.Lerp(OldAmbientLightColor, NewAmbientLightColor, FadeCounter);
                RenderSettings.ambientLight = CurrentAmbientLightColor;
                
            }
            else
            {
                // Current colors equal the targets here because Color.Lerp clamps its factor to 1,
                // so they become the start of the reverse fade.
                DoFade = false;
                FadeCounter = 0f;
                NewFogColor = OldFogColor;
                OldFogColor = CurrentFogColor;
                NewAmbientLightColor = OldAmbientLightColor;
                OldAmbientLightColor = CurrentAmbientLightColor;
            }
        }
	}
	void OnTriggerEnter(Collider other) 
	{
		// An entry during a fade does not restart it; the running fade continues.
		DoFade = true;
	}
		
}
