/*
 * Moves target by this object's displacement since start, read along one chosen axis and written
 * onto another. Start records both positions. Each Update turns one component of this object's
 * offset into a single-axis vector added to target's start position, so target's other two axes
 * stay at their start values.
 */
using UnityEngine;

[AddComponentMenu("Animators/Transfer Axis")]
public class AxisTransfer : MonoBehaviour
{
	public enum AxisComponent {
		X,
		Y,
		Z,
		NegativeX,
		NegativeY,
		NegativeZ,
	}
	
	public Transform target;
	private Vector3 sourceStart;
	private Vector3 targetStart;
	public  AxisComponent fromAxis = AxisComponent.Z;
	public  AxisComponent toAxis   = AxisComponent.Y;

	private void Start ()
	{
		sourceStart = this.transform.position;
		targetStart = target.position;
	}

	private void Update ()
	{
		this.target.position = targetStart + TransferAxis(this.fromAxis, this.toAxis, this.transform.position - this.sourceStart);	
	}

	private static Vector3 TransferAxis(AxisComponent from, AxisComponent to, Vector3 axis)
	{
		// A negative fromAxis reads the same component as its positive form; only toAxis sets the
		// sign. Example: Z to Y, with the source moved by (0,0,3), puts target at its start plus
		// (0,3,0).
		switch (from)
		{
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

	private static Vector3 ApplyAxis(AxisComponent to, float p)
	{

		switch (to)
		{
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
