/*
 * Gives an object health that is worn down by particles from objects tagged Rocket. Each hit adds
 * to a burn meter that drains every frame, and damage only lowers Health once the meter has
 * reached BurnThreshold. A hit at that level also starts the emitter, which burns BurnDamage per
 * second until BurnTime passes without another hit. Material blend and optional shrink follow the
 * share of health lost, and at zero health a PuffEffect copy takes this mesh while this object is
 * deactivated.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
[AddComponentMenu("Gameplay/Burnable")]
public class Burnable : MonoBehaviour
{
	public float Health = 100;
	
	public float ParticleSensitivity = 1;
	public float BurnTime = 5f;
	public float BurnDamage = 10;
	public float BurnCooldown = 0.5f;
	public float BurnThreshold = 5;
	public float BurnMax = 10;

	/// <summary>
	/// Burn meter, clamped to 0..BurnMax each frame; with the defaults, hits of 1 must push it to 5
	/// faster than the 0.5 per-frame drain takes it away.
	/// </summary>
	internal float burn;
	internal Timer timer = new Timer();
	
	public GameObject PuffEffect;

	internal float initialHealth;
	
	public AudioSource weedPoof;
	public AudioSource weedBurning;
	
	public bool Shrink;
	public Vector3 ShrinkScale;
	private Vector3 initialScale;

	private void Start()
	{
		initialScale = transform.localScale;

		particleEmitter.emit = false;
		initialHealth = Health;
	}
	
	private void Update()
	{
		if(particleEmitter.emit)
		{
			if(weedBurning != null && !weedBurning.isPlaying)
				weedBurning.Play();
			
			if(timer.GetElapsed() > BurnTime)
			{
				particleEmitter.emit = false;
				
				if(weedBurning != null)
					weedBurning.Stop();
			}
			else
			{
				DoDamage(BurnDamage * Time.deltaTime);
			}
		}
	
		if(Health <= 0)
		{	
			GameObject particle = (GameObject) Object.Instantiate(PuffEffect);
			particle.transform.position = transform.position;
			particle.transform.rotation = transform.rotation;
			particle.transform.localScale = transform.localScale;
			
			MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
			MeshFilter particleMeshFilter = (MeshFilter)particle.GetComponent(typeof(MeshFilter));
			particleMeshFilter.mesh = meshFilter.mesh;
			
			particle.renderer.enabled = false;
			particle.active = true;
			gameObject.active = false;
			
			if(weedBurning != null)
				weedBurning.Stop();
				
			if(weedPoof != null)
				weedPoof.Play();
		}
		else
		{
			UpdateMaterial();
			UpdateShrink();
		}
		
		// The drain is per frame and scaled by timeScale rather than deltaTime, so it stops while
		// timeScale is 0.
		burn -= BurnCooldown*Time.timeScale;
		burn = Mathf.Clamp(burn, 0, BurnMax);
	}
	
	private void UpdateShrink()
	{
		if(Shrink)
		{
			float blend = 1 - (Health / initialHealth);	
			transform.localScale = Vector3.Lerp(initialScale, ShrinkScale, blend);
		}
	}
	
	private void OnParticleCollision(GameObject other) 
	{
		if (other.tag == "Rocket")
		{
			DoDamage(ParticleSensitivity);
			
			if(burn >= BurnThreshold)
			{
				particleEmitter.emit = true;
			}
			
			timer.Reset();
		}		
	}
	
	private void DoDamage(float damage)
	{
		burn += damage;
		
		if(burn >= BurnThreshold)
		{
			Health -= damage;
		}		
	}
	
	internal void UpdateMaterial()
	{
		// Share of health lost: for example, 25 left of 100 gives a blend of 0.75.
		float blend = 1 - (Health / initialHealth);
		renderer.material.SetFloat("_Blend", blend);
	}
}
