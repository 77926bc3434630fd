/*
 * Finds the object named UFO once at start and faces it every frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private GameObject Target;

	// Use this for initialization
	private void Start()
	{
	    Target = GameObject.Find("UFO");
	}

    private void Update()
    {
        transform.LookAt(Target.transform);
    }
}
