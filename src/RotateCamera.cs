/*
 * Pressing space starts a 90-degree roll of the main camera about its forward axis. During the
 * roll, freezeWithMe is hidden and parented to this object, while ghost is shown and copies its
 * pose each frame. When the roll completes, freezeWithMe is unparented and shown again, and ghost
 * is hidden.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public GameObject freezeWithMe;
    public GameObject ghost;
    public float rotateSpeed = 1;

    private bool isRotating = false;
    private float rotationFactor = 0;
	// Use this for initialization
	private void Start()
	{
	    
	}

    void Transfer()
    {
        ghost.transform.position = freezeWithMe.transform.position;
        ghost.transform.rotation = freezeWithMe.transform.rotation;
    }

    private void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            freezeWithMe.active = false;
            freezeWithMe.transform.parent = transform;
            ghost.active = true;
            Transfer();
            isRotating = true;
        }

        if (isRotating)
        {
            bool hasEnded = false;
            // rotateSpeed is the roll's length in seconds. Example: 2 gives 45 per second.
            float amt = Time.deltaTime * (90.0f / rotateSpeed);
            Camera.main.transform.Rotate(Vector3.forward * amt);
            rotationFactor += amt;
            // The sum is checked after the step is applied, so 88 plus 3 ends the roll at 91.
            hasEnded = rotationFactor >= 90;

            if (hasEnded)
            {
                rotationFactor = 0;
                isRotating = false;
                freezeWithMe.transform.parent = null;
                freezeWithMe.active = true;
                ghost.active = false;
            }
            else
            {
                Transfer();
            }
        }
    }
}
