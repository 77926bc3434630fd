/*
 * Writes each listed clip's speed onto the Animation component at start and again every frame, so
 * speeds changed while running take effect at once.
 */
using UnityEngine;

[AddComponentMenu("Animators/Animation Clip Speed")]
[RequireComponent(typeof(Animation))]
public class AnimationSpeedScale : MonoBehaviour
{
	[System.Serializable]
	public class AnimationScaleData
	{
		public string clip = "undefined clip";
		public float speed = 1;
	}
	
	public AnimationScaleData[] animations;

	private void Start()
	{
		ApplySpeed();
	}

	private void Update()
	{
		ApplySpeed();
	}

	private void ApplySpeed()
	{
		foreach (AnimationScaleData sc in this.animations)
		{
			animation[sc.clip].speed = sc.speed;
		}
	}
}
