/*
 * At start, adds a world-space ConfigurableJoint that locks z movement and rotation about x and y,
 * keeping the body in a plane, plus a ConfigurableJointMemento for it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Physics/Lock 2D")]
public class Lock2D : MonoBehaviour {
  void Start () {
    ConfigurableJoint joint           = (ConfigurableJoint)gameObject.AddComponent(typeof(ConfigurableJoint));
    joint.zMotion                     = ConfigurableJointMotion.Locked;
    joint.angularXMotion              = ConfigurableJointMotion.Locked;
    joint.angularYMotion              = ConfigurableJointMotion.Locked;
    joint.configuredInWorldSpace      = true;
    gameObject.AddComponent(typeof(ConfigurableJointMemento));
  }
}
