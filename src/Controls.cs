/*
 * Arrow keys move this object along its own X and Y axes at Speed units per second; holding
 * opposite keys together cancels out.
 */
using UnityEngine;

public class Controls : MonoBehaviour
{
    public float Speed = 100.00f;
	// Use this for initialization
	private void Start()
	{

	}

    private void Update()
    {

        // With Speed 100 and 0.02 seconds per frame, each frame moves 2 units.
        if (Input.GetKey(KeyCode.RightArrow))
            transform.Translate(Speed * Time.deltaTime, 0.0f, 0.0f);

        if (Input.GetKey(KeyCode.LeftArrow))
            transform.Translate(-(Speed * Time.deltaTime), 0.0f, 0.0f);

        if (Input.GetKey(KeyCode.UpArrow))
            transform.Translate(0.0f, Speed * Time.deltaTime, 0.0f);

        if (Input.GetKey(KeyCode.DownArrow))
            transform.Translate(0.0f, -(Speed * Time.deltaTime), 0.0f);
    }
}
