/*
 * Turns the renderer on at start, then off every frame while the application plays.
 */
using UnityEngine;

public class CameraGizmo : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
        GetComponent<Renderer>().enabled = true;
	}

    private void Update()
    {
        if (Application.isPlaying)
            GetComponent<Renderer>().enabled = false;
    }
}
