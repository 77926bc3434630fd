/*
 * Tracks whether this body touches another rigidbody that carries no ShipIdentifier:
 * OnCollisionStay sets hasCollision for each physics step such contact lasts, OnCollisionExit
 * clears it, and Update turns a lack of contact into isFlying.
 */
using UnityEngine;

// This class will check whether the rigidbody is touching anything or flying.

[AddComponentMenu("Physics/Check Collision")]
public class CheckCollision : MonoBehaviour {
  internal bool hasCollision;
  internal bool isFlying;
  internal float coolDownTimer;
  internal float coolDownTime = 1.0f;
  
  internal bool timerTicking;

  void Start() {
    hasCollision = false;
  }

  void OnCollisionExit(Collision other) {
    hasCollision = false;
  }

  void Update() {
    if (!hasCollision) {
      // The timer starts at zero, so the first frame without contact sets isFlying at once; it
      // then re-arms to coolDownTime and is not reset when contact returns.
      if (coolDownTimer > 0) {
        coolDownTimer -= Time.deltaTime;
      } else {
        isFlying = true;
        coolDownTimer = coolDownTime;
      }
    } else {
      isFlying = false;
    }
  }

  void OnCollisionStay(Collision other) {
    // Colliders without an attached rigidbody, such as static geometry, return here and never
    // count as contact.
    if (other.collider.attachedRigidbody == null) {
      return;
    }
    if (other.collider.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) == null) {
      hasCollision = true;
    }
  }
}
