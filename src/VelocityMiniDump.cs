/*
 * Mirrors the rigidbody's linear and angular velocity into public fields every physics step; Get
 * fetches this component from any component's object.
 */
using UnityEngine;

public class VelocityMiniDump : MonoBehaviour {
  public Vector3 linearVelocity;
  public Vector3 angularVelocity;

  private void FixedUpdate() {
    linearVelocity = rigidbody.velocity;
    angularVelocity = rigidbody.angularVelocity;
  }

  public static VelocityMiniDump Get(Component c) {
    return (VelocityMiniDump)c.GetComponent(typeof(VelocityMiniDump));
  }
}
