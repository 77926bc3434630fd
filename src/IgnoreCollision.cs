/*
 * Makes the physics engine ignore contacts between this collider and each listed one, at Awake and
 * again every physics step while UpdateIgnoreList is set; pairs where either object is inactive
 * are skipped.
 */
using UnityEngine;

[AddComponentMenu("Physics/Ignore Collision")]
public class IgnoreCollision : MonoBehaviour {
  public Collider[] IgnoreCollisionWith;  
  public bool UpdateIgnoreList;

  void Awake () {
    Reconnect();
  }

  internal void Reconnect () {
    if (collider != null) {
      foreach (Collider alienCollider in IgnoreCollisionWith) {
        if ( alienCollider.gameObject.active && collider.gameObject.active ) {
          Physics.IgnoreCollision(collider, alienCollider);
        }
      }
    }
  }

  void FixedUpdate () {
    if (UpdateIgnoreList) {
      Reconnect();
    }
  }
}
