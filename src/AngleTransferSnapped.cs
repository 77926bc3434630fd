/*
 * Copies this object's change in local rotation onto up to eight targets on every physics step,
 * but only while both the target and this object carry a hinge joint. Start records all rotations
 * whatever joints exist. FixedUpdate then tries the eight slots in order and skips unset ones.
 */
using UnityEngine;

[AddComponentMenu("Animators/Transfer Angle Snapped")]
public class AngleTransferSnapped : MonoBehaviour {
	public Transform target1;
	public bool target1Invert;
	public Transform target2;
	public bool target2Invert;
	public Transform target3;
	public bool target3Invert;
	public Transform target4;
	public bool target4Invert;
	public Transform target5;
	public bool target5Invert;
	public Transform target6;
	public bool target6Invert;
	public Transform target7;
	public bool target7Invert;
	public Transform target8;
	public bool target8Invert;

	private Quaternion startRotation;
	private Quaternion startRotation1;
	private Quaternion startRotation2;
	private Quaternion startRotation3;
	private Quaternion startRotation4;
	private Quaternion startRotation5;
	private Quaternion startRotation6;
	private Quaternion startRotation7;
	private Quaternion startRotation8;

	private void Start () {
		this.startRotation = this.transform.localRotation;
		this.startRotation1 = GetTransformRotation(this.target1);
		this.startRotation2 = GetTransformRotation(this.target2);
		this.startRotation3 = GetTransformRotation(this.target3);
		this.startRotation4 = GetTransformRotation(this.target4);
		this.startRotation5 = GetTransformRotation(this.target5);
		this.startRotation6 = GetTransformRotation(this.target6);
		this.startRotation7 = GetTransformRotation(this.target7);
		this.startRotation8 = GetTransformRotation(this.target8);
	}

	private static Quaternion GetTransformRotation(Transform transform) {
		return transform != null ? transform.localRotation : Quaternion.identity;
	}

	private void FixedUpdate() {
		ApplyRotation(this.target1, this.startRotation1, this.target1Invert);
		ApplyRotation(this.target2, this.startRotation2, this.target2Invert);
		ApplyRotation(this.target3, this.startRotation3, this.target3Invert);
		ApplyRotation(this.target4, this.startRotation4, this.target4Invert);
		ApplyRotation(this.target5, this.startRotation5, this.target5Invert);
		ApplyRotation(this.target6, this.startRotation6, this.target6Invert);
		ApplyRotation(this.target7, this.startRotation7, this.target7Invert);
		ApplyRotation(this.target8, this.startRotation8, this.target8Invert);
	}

	private void ApplyRotation(Transform target, Quaternion rotation, bool invert) {
		if(target != null){
			// When either hinge joint is missing, the method returns before writing. The target is
			// not reset to its start rotation; it keeps whatever rotation it last had.
			if( target.gameObject.hingeJoint == null ){
				return;
			}
			if( gameObject.hingeJoint == null ){
				return;
			}
		
		// This multiplies the target's start rotation by the inverse of this object's start
		// rotation and by its current or inverted rotation. Without invert, this object at its
		// start rotation puts the target at its own recorded start.
		target.localRotation = rotation * Quaternion.Inverse(this.startRotation) * (!invert ? this.transform.localRotation : Quaternion.Inverse(this.transform.localRotation));
		}
	}
}
