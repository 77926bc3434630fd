/*
 * Moves target by this object's displacement since start, read along one axis and written onto
 * another, but only while every snapper has a hinge joint. Start records both positions. Update
 * checks the snappers first, then sets target to its start position plus a single-axis offset.
 */
using UnityEngine;

[AddComponentMenu("Animators/Transfer Axis Snapped")]
public class AxisTransferSnapped : MonoBehaviour {
	public enum AxisComponent {
		X,
		Y,
		Z,
		NegativeX,
		NegativeY,
		NegativeZ,
	}
	
	public Transform target;
	public GameObject[] snappers;
	private Vector3 sourceStart;
	private Vector3 targetStart;
	public  AxisComponent fromAxis = AxisComponent.Z;
	public  AxisComponent toAxis   = AxisComponent.Y;
	
	private void Start () {
		sourceStart = this.transform.position;
		targetStart = target.position;
	}
	
	private void Update () {
		// Any snapper without a hinge joint makes target kinematic and skips the move for this
		// frame. Once all joints are present, physics is switched back on for target before it is
		// positioned. An empty snappers array counts as all present.
		foreach( var snapper in snappers ){
			if( snapper.gameObject.hingeJoint == null ){
				target.rigidbody.isKinematic = true;
				return;
			}
		}
		
		target.rigidbody.isKinematic = false;
		
		this.target.position = targetStart + TransferAxis(this.fromAxis, this.toAxis, this.transform.position - this.sourceStart);	
	}
	
	private static Vector3 TransferAxis(AxisComponent from, AxisComponent to, Vector3 axis) {
		// A negative fromAxis reads the same component unsigned; only toAxis sets the sign.
		switch (from) {
			case AxisComponent.X:
				return ApplyAxis(to,  axis.x);
			case AxisComponent.Y:
				return ApplyAxis(to, axis.y);
			case AxisComponent.Z:
				return ApplyAxis(to, axis.z);
			case AxisComponent.NegativeX:
				return ApplyAxis(to, axis.x);
			case AxisComponent.NegativeY:
				return ApplyAxis(to, axis.y);
			case AxisComponent.NegativeZ:
				return ApplyAxis(to, axis.z);
			default:
				throw new System.InvalidOperationException("Unknown axis component.");
		}
	}
	
	private static Vector3 ApplyAxis(AxisComponent to, float p) {
		
		switch (to) {
			case AxisComponent.X:
				return Vector3.right * p;
			case AxisComponent.Y:
				return Vector3.up * p;
			case AxisComponent.Z:
				return Vector3.forward * p;
			case AxisComponent.NegativeX:
				return Vector3.right * (-p);
			case AxisComponent.NegativeY:
				return Vector3.up * (-p);
			case AxisComponent.NegativeZ:
				return Vector3.forward * (-p);
			default:
				throw new System.InvalidOperationException("Unknown axis component.");
		}
	}
}
