/*
 * At Awake, adds a world-space ConfigurableJoint that locks z movement and rotation about x and y,
 * and drives the remaining rotation with the configured spring, damper, force limit and target
 * angular velocity.
 */
using UnityEngine;

[AddComponentMenu("Physics/Stabilizator")]
public class Stabilizator : MonoBehaviour {
  public float PositionSpring;
  public float PositionDamper;
  public float MaximumForce;

  public Vector3 TargetAngularVelocity;

  void Awake () {
    ConfigurableJoint joint           = (ConfigurableJoint)gameObject.AddComponent(typeof(ConfigurableJoint));
    joint.zMotion                     = ConfigurableJointMotion.Locked;
    joint.angularXMotion              = ConfigurableJointMotion.Locked;
    joint.angularYMotion              = ConfigurableJointMotion.Locked;
    joint.configuredInWorldSpace      = true;
    // The vector is copied into the joint here, so later changes to TargetAngularVelocity do not
    // reach it.
    joint.targetAngularVelocity       = TargetAngularVelocity;

    JointDrive angularDrive           = new JointDrive();
    angularDrive.mode                 = JointDriveMode.PositionAndVelocity;
    angularDrive.positionSpring       = PositionSpring;
    angularDrive.positionDamper       = PositionDamper;
    angularDrive.maximumForce         = MaximumForce;
    // The YZ drive acts on angular Y and Z; with Y locked above, only the rotation about z is left
    // for it to move.
    joint.angularYZDrive              = angularDrive;
  }
}
