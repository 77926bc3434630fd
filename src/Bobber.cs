using UnityEngine;

/// <summary>
/// Moves an object around its start position with a separate sine wave on each axis, and can also
/// pulse its scale.
/// </summary>
[AddComponentMenu("Animators/Bobber")]
public class Bobber : MonoBehaviour
{
	//GameObject to bobb, else it uses the transform its attached to.
	public GameObject bobbing;
	/// <summary>
	/// Offsets are added to the positions stored at Start, so they do not build up from frame to
	/// frame.
	/// </summary>
	private Vector3 initialPosition;
	private Vector3 initialScale;
	//Scaling stuff!
	public bool scale;
	public float scaleMin;
	public float scaleMax;
	public float scaleSpeed;
	private float scaleMid;
	private float scaleStrength;
	private float scaleValue;
	//Position stuffs!
	public float xStrength;
	public float yStrength;
	public float zStrength;
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	public float xLead;
	public float yLead;
	public float zLead;
	private float xValue;
	private float yValue;
	private float zValue;

	// Use this for initialization
	void Start () {
		//Set up POS animation
		xValue = xLead;
		yValue = yLead;
		zValue = zLead;
		//Set up Scale animation
		scaleMid = (scaleMin + scaleMax) / 2.0f;
		scaleStrength = (scaleMax - scaleMin) / 2.0f;
		//default to self if no object
		if (bobbing == null) {
			bobbing = this.gameObject;
		}
		//Remember the initial transform
		initialPosition = bobbing.transform.localPosition;
		initialScale = bobbing.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Each axis uses sin(value) × strength; the Lead values shift the phase in radians, and
		// Speed is radians per second.
		float x = Mathf.Sin(xValue) * xStrength;
		float y = Mathf.Sin(yValue) * yStrength;
		float z = Mathf.Sin(zValue) * zStrength;
		xValue += xSpeed * Time.deltaTime;
		yValue += ySpeed * Time.deltaTime;
		zValue += zSpeed * Time.deltaTime;
		if (bobbing != null) {
			Vector3 local = new Vector3(x,y,z);
			bobbing.transform.localPosition = initialPosition + local;
			if (scale) {
				float currentScale = Mathf.Sin(scaleValue) * scaleStrength + scaleMid;
				scaleValue += scaleSpeed * Time.deltaTime;
				bobbing.transform.localScale = initialScale * currentScale; 
			}
		}
	}
}
