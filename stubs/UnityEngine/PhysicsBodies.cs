// Part of the stand-in for the Unity engine: Rigidbody, ConstantForce, colliders and joints with their structs and enums.
using System;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
		public RigidbodyInterpolation interpolation { get; set; }
		public float maxAngularVelocity { get; set; } = 7;
		public float sleepVelocity { get; set; } = 0.14f;
		public float sleepAngularVelocity { get; set; } = 0.14f;
		public int solverIterationCount { get; set; } = 6;
		public bool useConeFriction { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * Physics.Mul(transform.lossyScale, centerOfMass); } }

		/// <summary>
		/// The change goes into velocity at once, so reading velocity right after this call already
		/// shows it; Unity collects forces and applies them at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

		/// <summary>
		/// The inertia tensor keeps whatever value was set, one on each axis by default, and is not
		/// worked out from mass and colliders as in Unity. Force and Impulse torque is divided by
		/// mass as well, and inertiaTensorRotation is ignored.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Vector3 i = inertiaTensor;
			Vector3 perInertia = new Vector3(torque.x / i.x, torque.y / i.y, torque.z / i.z);
			switch (mode)
			{
				case ForceMode.Force: angularVelocity += perInertia * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: angularVelocity += torque * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: angularVelocity += perInertia / mass; break;
				default: angularVelocity += torque; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Physics.Cross(position - worldCenterOfMass, force), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = worldCenterOfMass - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0 && distance > explosionRadius) return;
			float scale = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			AddForce(away.normalized * (explosionForce * scale), mode);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Physics.Cross(angularVelocity, worldPoint - worldCenterOfMass); }

		/// <summary>
		/// Does nothing, since this stub has no sleeping bodies and never reads the sleep
		/// thresholds; in Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }

		internal void Integrate(float dt)
		{
			var cf = gameObject.GetComponent(typeof(ConstantForce)) as ConstantForce;
			if (cf != null && cf.enabled)
			{
				AddForce(cf.force);
				AddRelativeForce(cf.relativeForce);
			}
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Math.Max(0, 1 - drag * dt);
			if (freezeRotation) angularVelocity = Vector3.zero;
			angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			transform.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 0) transform.rotation = Quaternion.AngleAxis(speed * dt * (float)(180 / Math.PI), angularVelocity / speed) * transform.rotation;
		}
	}

	public sealed class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
	}

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (!value) Physics.Forget(c => ReferenceEquals(c, this));
				enabledValue = value;
			}
		}
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		// The world axis-aligned box around the collider's local box, scaled and rotated by the transform.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Quaternion r = t.rotation;
				Vector3 scale = t.lossyScale;
				Vector3 half = Physics.Mul(scale, LocalSize) * 0.5f;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				var extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.position + r * Physics.Mul(scale, LocalCenter), extents * 2);
			}
		}

		/// <summary>
		/// Tests the collider's world axis-aligned box, so spheres and capsules are hit as boxes
		/// and the normal always lies along a world axis; Unity traces the real shape.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float d;
			// A ray that starts inside the collider does not hit it, as in Unity.
			if (!b.IntersectRay(ray, out d) || d > distance || b.Contains(ray.origin)) return false;
			Vector3 point = ray.GetPoint(d);
			Vector3 local = point - b.center, ext = b.extents;
			Vector3 normal;
			float nx = ext.x > 0 ? Math.Abs(local.x) / ext.x : 0, ny = ext.y > 0 ? Math.Abs(local.y) / ext.y : 0, nz = ext.z > 0 ? Math.Abs(local.z) / ext.z : 0;
			if (nx >= ny && nx >= nz) normal = new Vector3(local.x < 0 ? -1 : 1, 0, 0);
			else if (ny >= nz) normal = new Vector3(0, local.y < 0 ? -1 : 1, 0);
			else normal = new Vector3(0, 0, local.z < 0 ? -1 : 1);
			hitInfo.point = point;
			hitInfo.normal = normal;
			hitInfo.distance = d;
			hitInfo.collider = this;
			hitInfo.rigidbody = attachedRigidbody;
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (radius * 2); } }
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		public int direction { get; set; } = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize
		{
			get
			{
				Vector3 size = Vector3.one * (radius * 2);
				size[direction] = Math.Max(height, radius * 2);
				return size;
			}
		}
	}

	public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

	public enum JointDriveMode { None = 0, Position = 1, Velocity = 2, PositionAndVelocity = 3 }

	public struct JointDrive
	{
		public JointDriveMode mode { get; set; }
		public float positionSpring { get; set; }
		public float positionDamper { get; set; }
		public float maximumForce { get; set; }
	}

	public struct SoftJointLimit
	{
		public float damper { get; set; }
	}

	/// <summary>
	/// Joints only store their settings: the simulation never reads them, so connected bodies move
	/// freely, unlike with Unity's joints.
	/// </summary>
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
	}

	public sealed class HingeJoint : Joint
	{
		public bool useMotor { get; set; }
	}

	public sealed class SpringJoint : Joint
	{
		public float spring { get; set; } = 2;
		public float damper { get; set; } = 0.2f;
		public float maxDistance { get; set; }
	}

	public sealed class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
		public JointDrive angularYZDrive { get; set; }
		public SoftJointLimit linearLimit { get; set; }
		public Vector3 targetAngularVelocity { get; set; }
		public bool configuredInWorldSpace { get; set; }
	}
}
