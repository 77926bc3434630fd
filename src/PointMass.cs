/*
 * Holds one box's mass, its offsets from the body origin and from the combined center, and its own
 * inertia.
 */
using UnityEngine;

class PointMass {
  public float Mass;
  public Vector3 DesignPosition;
  public Vector3 CorrectedPosition;
  public Vector3 LocalInertia;

  /// <summary>
  /// Solid-box formula: for mass 12 and size 1x2x3, mass/12 is 1, giving x = 4+9 = 13, y = 1+9 = 10
  /// and z = 4+1 = 5.
  /// </summary>
  public void BoxInertia (float width, float height, float depth) {
    float wsquared  = width*width;
    float hsquared  = height*height;
    float dsquared  = depth*depth;
    float weightXY  = Mass/12.0f;
    LocalInertia.x  = weightXY*(hsquared+dsquared);
    LocalInertia.y  = weightXY*(wsquared+dsquared);
    LocalInertia.z  = weightXY*(hsquared+wsquared);
  }
}
