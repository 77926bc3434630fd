/*
 * Flickers this light by walking a path through Perlin noise, advancing x and y by xSpeed and
 * ySpeed per second. Each frame, one noise value of roughly 0 to 1 scales every deviation and is
 * added to the color, intensity and range captured at start. The values are therefore offsets from
 * the start levels rather than amounts that accumulate.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
[AddComponentMenu("Animators/Light Flicker")]
public class LightFlicker : MonoBehaviour
{
	public float intensityDeviation = 2.0f;
	public float rangeDeviation = 2.0f;
	public float redDeviation;
	public float greenDeviation;
	public float blueDeviation;
	public float alphaDeviation;
	public float xSpeed = 1.0f;
	public float ySpeed = 0.5f;
	private Color startColor;
	private float startRange;
	private float startIntensity;
	private float x;
	private float y;

	// Use this for initialization
	private void Start ()
	{
		this.startColor = this.light.color;
		this.startRange = this.light.range;
		this.startIntensity = this.light.intensity;
	}

	// Update is called once per frame
	private void Update ()
	{
		float noise = Mathf.PerlinNoise(this.x, this.y);

		Color color = this.startColor;
		color.r += (noise) * this.redDeviation;
		color.g += (noise) * this.greenDeviation;
		color.b += (noise) * this.blueDeviation;
		color.a += (noise) * this.alphaDeviation;

		this.light.color = color;
		// With start intensity 1, deviation 2 and noise 0.5, the intensity becomes 2.
		this.light.intensity = this.startIntensity + (this.intensityDeviation * noise);
		this.light.range = this.startRange + (this.rangeDeviation * noise);

		this.x += xSpeed * Time.deltaTime;
		this.y += ySpeed * Time.deltaTime;
	}
}
