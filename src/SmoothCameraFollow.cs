using UnityEngine;

[AddComponentMenu("Camera/Smooth Camera Follow")]
public class SmoothCameraFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 40f;
	public float height = 0f;
	public float positionDamping = 3f;
	public float rotationDamping = 3f;

	// The camera looks along +z at the target from 'distance' in front of the play plane.
	public Vector3 GetWantedPosition()
	{
		return target.position + new Vector3(0f, height, -distance);
	}

	public Quaternion GetWantedRotation()
	{
		return Quaternion.LookRotation(target.position - GetWantedPosition());
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}

		transform.position = Vector3.Lerp(transform.position, GetWantedPosition(), positionDamping * Time.deltaTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, GetWantedRotation(), rotationDamping * Time.deltaTime);
	}
}
