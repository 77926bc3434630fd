using UnityEngine;

/// <summary>
/// Moves the object along world X each frame and sends it back to startX when it reaches endX.
/// </summary>
public class MoveLeftConstant : MonoBehaviour
{
    public float Speed;
    public float startX;
    public float endX;
	// Use this for initialization
	private void Start()
	{

	}

    private void Update()
    {
        // The step uses timeScale rather than deltaTime, so it is Speed units per frame and stops
        // when the game is paused.
        transform.position += (Vector3.left * Time.timeScale * Speed);
        // The reset only happens at or past endX, on the left.
        if (transform.position.x <= endX)
        {
            transform.position = new Vector3(startX, transform.position.y, transform.position.z);
        }
        Vector3 start = new Vector3(startX, transform.position.y, transform.position.z),
            end = new Vector3(endX, transform.position.y, transform.position.z);
        // Draws the travel range in the Scene view as a debugging aid.
        Debug.DrawLine(start, end, Color.black);
    }
}
