/*
 * Holds a mass that CompositeBuilder reads; CalcInertia squares each axis of the bounds center's
 * offset from a given point and scales it by weight, e.g. offset (2,0,1) with weight 3 gives
 * (12,0,3).
 */
using UnityEngine;

[AddComponentMenu("Physics/Weight")]
public class Weight : MonoBehaviour {
  public float weight;

  public Vector3 CalcInertia (Vector3 centerOfGravity) {
    Bounds bounds   = collider.bounds;
    Vector3 center  = bounds.center;
    Vector3 Inertia = center - centerOfGravity;
    Inertia.x       *= Inertia.x;
    Inertia.y       *= Inertia.y;
    Inertia.z       *= Inertia.z;
    return Inertia * weight;
  }
}
