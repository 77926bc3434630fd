/*
 * Derives the rigidbody's mass, center of mass and inertia from the Weight components and box
 * colliders in this object's hierarchy. Build makes one PointMass for each Weight and box pair,
 * holding a share of that Weight's mass, the box center in the body's local axes and the box's own
 * inertia. It then hands the list to CalculateCombined. That method averages the positions by mass
 * to get the center, adds each box's inertia to its mass times its squared distance from the
 * center, and writes mass, center and diagonal inertia to the body.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Physics/Composite Collider-Weight Builder")]
public class CompositeBuilder : MonoBehaviour {
  void Start () {
    // Reset object to force Rigidbody to recalculate its center of mass
    gameObject.active = false;
    gameObject.active = true;
    Build();
  }
  
  public void Build () {
    Component[] weights = transform.GetComponentsInChildren(typeof(Weight));
    List<PointMass> PointMasses = new List<PointMass>();
    foreach (Weight part in weights) {
      // The box search covers the whole hierarchy, not the Weight's own object, so each Weight is
      // spread over all boxes: Weights of 10 and 20 with 4 boxes give 8 points of 2.5 and 5, still
      // totaling 30.
      Component[] boxes                   = transform.GetComponentsInChildren(typeof(BoxCollider));
      foreach (BoxCollider box in boxes)  {
        PointMass point                   = new PointMass();
        // The offset from transform.position is turned into this object's axes, where the
        // Rigidbody keeps its center of mass.
        point.DesignPosition              = Quaternion.Inverse(transform.rotation) * (box.bounds.center - transform.position);
        // The division by boxes.Length sits inside the box loop, so with no boxes it is never
        // reached.
        point.Mass                        = part.weight / boxes.Length;
        // box.size is the collider's local size; the transform's scale gives the box's real size.
        Vector3 scale                     = box.transform.lossyScale;
        // BoxInertia reads Mass, so it must come after the mass share is set.
        point.BoxInertia(box.size.x * scale.x, box.size.y * scale.y, box.size.z * scale.z);
        PointMasses.Add(point);
      }
    }
    CalculateCombined(PointMasses, rigidbody);
  }

  /// <summary>
  /// Inspector menu entry that logs the body's current physics settings; it changes nothing.
  /// </summary>
  [ContextMenu("LOG")]
  void ResetThis() {
    Debug.Log("rigidbody.angularDrag = "            +rigidbody.angularDrag );
    Debug.Log("rigidbody.angularVelocity = "        +rigidbody.angularVelocity );
    Debug.Log("rigidbody.centerOfMass = "           +rigidbody.centerOfMass );
    Debug.Log("rigidbody.collider = "               +rigidbody.collider );
    Debug.Log("rigidbody.detectCollisions = "       +rigidbody.detectCollisions );
    Debug.Log("rigidbody.drag = "                   +rigidbody.drag );
    Debug.Log("rigidbody.freezeRotation = "         +rigidbody.freezeRotation );
    Debug.Log("rigidbody.hideFlags = "              +rigidbody.hideFlags );
    Debug.Log("rigidbody.inertiaTensor = "          +rigidbody.inertiaTensor );
    Debug.Log("rigidbody.inertiaTensorRotation = "  +rigidbody.inertiaTensorRotation );
    Debug.Log("rigidbody.interpolation = "          +rigidbody.interpolation );
    Debug.Log("rigidbody.isKinematic = "            +rigidbody.isKinematic );
    Debug.Log("rigidbody.mass = "                   +rigidbody.mass );
    Debug.Log("rigidbody.maxAngularVelocity = "     +rigidbody.maxAngularVelocity );
    Debug.Log("rigidbody.name = "                   +rigidbody.name );
    Debug.Log("rigidbody.position = "               +rigidbody.position );
    Debug.Log("rigidbody.rotation = "               +rigidbody.rotation );
    Debug.Log("rigidbody.sleepAngularVelocity = "   +rigidbody.sleepAngularVelocity );
    Debug.Log("rigidbody.sleepVelocity = "          +rigidbody.sleepVelocity );
    Debug.Log("rigidbody.solverIterationCount = "   +rigidbody.solverIterationCount );
    Debug.Log("rigidbody.tag = "                    +rigidbody.tag );
    Debug.Log("rigidbody.useConeFriction = "        +rigidbody.useConeFriction );
    Debug.Log("rigidbody.useGravity = "             +rigidbody.useGravity );
    Debug.Log("rigidbody.velocity = "               +rigidbody.velocity );
    Debug.Log("rigidbody.worldCenterOfMass = "      +rigidbody.worldCenterOfMass );
  }

  void CalculateCombined (List<PointMass> points, Rigidbody body) {
    Vector3 CenterOfMass = new Vector3(0.0f,0.0f,0.0f);
    float CombinedMass = 0;
    foreach (var point in points) {
      CenterOfMass += point.DesignPosition * point.Mass;
      CombinedMass += point.Mass;
    }
    // With no points there is nothing to build from, and the body keeps its own values.
    if (points.Count == 0)
      return;
    // Mass-weighted mean of the local positions: mass 1 at (0,0,0) and mass 3 at (4,0,0) sum to
    // (12,0,0) over a mass of 4, giving a center of (3,0,0).
    CenterOfMass /= CombinedMass;
    
    // Physx seems to use diagonal inertia matrixes only, for simplicity

    float CombinedInertiaXX = 0.0f;
    float CombinedInertiaYY = 0.0f;
    float CombinedInertiaZZ = 0.0f;

    float CombinedInertiaXY = 0.0f;
    float CombinedInertiaXZ = 0.0f;
    float CombinedInertiaYZ = 0.0f;
    
    Matrix4x4 CombinedInertia = Matrix4x4.zero;
    foreach (var point in points) {
      // Offsets are measured from the combined center, so this pass must follow the first one; in
      // the example above the points get offsets (-3,0,0) and (1,0,0).
      point.CorrectedPosition = point.DesignPosition - CenterOfMass;
      
      // Each diagonal term is the box's own inertia plus its mass times its squared distance from
      // that axis; the mass 3 point at (1,0,0) adds 3 to YY and ZZ, and only its box term to XX.
      CombinedInertiaXX += point.LocalInertia.x + point.Mass *
        (point.CorrectedPosition.y * point.CorrectedPosition.y +
        point.CorrectedPosition.z * point.CorrectedPosition.z);

      CombinedInertiaYY += point.LocalInertia.y + point.Mass *
        (point.CorrectedPosition.x * point.CorrectedPosition.x +
        point.CorrectedPosition.z * point.CorrectedPosition.z);

      CombinedInertiaZZ += point.LocalInertia.z + point.Mass *
        (point.CorrectedPosition.x * point.CorrectedPosition.x +
        point.CorrectedPosition.y * point.CorrectedPosition.y);

      // Products of inertia use the same offsets; their signs are flipped when they are placed off
      // the diagonal below.
      CombinedInertiaXY += point.Mass * point.CorrectedPosition.x * point.CorrectedPosition.y;
      CombinedInertiaXZ += point.Mass * point.CorrectedPosition.x * point.CorrectedPosition.z;
      CombinedInertiaYZ += point.Mass * point.CorrectedPosition.y * point.CorrectedPosition.z;
    }

    CombinedInertia.m00 = CombinedInertiaXX;
    CombinedInertia.m01 = -CombinedInertiaXY;
    CombinedInertia.m02 = -CombinedInertiaXZ;
    CombinedInertia.m03 = 0;
    CombinedInertia.m10 = -CombinedInertiaXY;
    CombinedInertia.m11 = CombinedInertiaYY;
    CombinedInertia.m12 = -CombinedInertiaYZ;
    CombinedInertia.m13 = 0;
    CombinedInertia.m20 = -CombinedInertiaXZ;
    CombinedInertia.m21 = -CombinedInertiaYZ;
    CombinedInertia.m22 = CombinedInertiaZZ;
    CombinedInertia.m23 = 0;
    CombinedInertia.m30 = 0;
    CombinedInertia.m31 = 0;
    CombinedInertia.m32 = 0;
    CombinedInertia.m33 = 1;
    
    body.mass         = CombinedMass;
    body.centerOfMass = CenterOfMass;
    body.inertiaTensor= new Vector3(CombinedInertiaXX, CombinedInertiaYY, CombinedInertiaZZ);
  }
}
