/*
 * Plays the idle clip at one random speed from 0.2 to 1.5.
 */
using UnityEngine;

[AddComponentMenu("Animators/Animation Speed")]
public class AnimationSpeed : MonoBehaviour
{
	private void Start ()
	{
		animation["idle"].speed = Random.Range(0.2f, 1.5f);
	}
}
