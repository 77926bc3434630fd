/*
 * On each physics step, reads the raw input axis named AxisMapping and zeroes negative values when
 * DisableNegativeAxis is set. It then pushes the rigidbody along its own up axis by that value
 * times Strength, and switches a Jet child's emission on only while the force is nonzero.
 */
using UnityEngine;

public class OldThruster : MonoBehaviour
{
    public float Strength = 1.00f;
    public string AxisMapping = string.Empty;
    public bool DisableNegativeAxis = true;

    // Use this for initialization
    private void Start()
    {

    }

    private void Update()
    {

    }

    private void FixedUpdate()
    {
        float curAxis = GetAxis();
        Vector3 curForce = CalcForce(curAxis);
        AddForce(curForce);
    }

    private float GetAxis()
    {
        float axis = Input.GetAxisRaw(AxisMapping);

        if(DisableNegativeAxis && axis < 0)
            axis = 0.00f;

        return axis;
    }

    private Vector3 CalcForce(float axis)
    {
        return Vector3.up * axis * Strength;
    }

    private void AddForce(Vector3 force)
    {
        // Find returns null when there is no "Jet" child; the force is then applied without jet
        // particles.
        Transform jetTransform = transform.Find("Jet");
        ParticleEmitter jet = jetTransform != null ? jetTransform.particleEmitter : null;

        if(jet != null)
        {
            if(force.magnitude > 0.00f)
                jet.emit = true;
            else
                jet.emit = false;
        }

        // The force is relative: axis 1 with Strength 1 pushes 1 unit along local up, whatever the
        // object's tilt.
        rigidbody.AddRelativeForce(force);
    }
}
