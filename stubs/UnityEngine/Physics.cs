// Part of the stand-in for the Unity engine: Physics (the fixed step, trigger and collision messages, raycasts), Collision, ContactPoint, ForceMode.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal;
		internal Collider m_This;
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_This; } }
	}

	public class Collision
	{
		internal Collider m_Collider;
		internal Vector3 m_RelativeVelocity;
		internal ContactPoint[] m_Contacts = new ContactPoint[0];
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : m_Collider.transform; } }
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();

		struct Pair : IEquatable<Pair>
		{
			public readonly Collider A, B;
			public Pair(Collider a, Collider b) { A = a; B = b; }
			public bool Equals(Pair o)
			{
				return (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
			}
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(new Pair(collider1, collider2));
			else ignored.Remove(new Pair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			var ray = new Ray(origin, direction);
			foreach (Collider c in Colliders())
			{
				RaycastHit hit;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		internal static void ResetState()
		{
			gravity = new Vector3(0, -9.81f, 0);
			ignored.Clear();
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			touching = new Dictionary<Pair, bool>();
			RenderSettings.ResetState();
			RenderTexture.active = null;
		}

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				var c = (Collider)o;
				if (c != null && c.enabled && c.gameObject.active) list.Add(c);
			}
			return list;
		}

		/// <summary>
		/// Contacts come from overlapping world axis-aligned boxes, not from the colliders' real
		/// shapes. Nothing pushes overlapping bodies apart, so they pass through each other,
		/// whereas Unity tests the true shapes and resolves the contact. A Rigidbody's
		/// detectCollisions is never read here, so setting it false does not stop its collisions as
		/// it does in Unity.
		/// </summary>
		internal static void Simulate(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				var rb = (Rigidbody)o;
				if (rb != null && rb.gameObject.active && !rb.isKinematic) rb.Integrate(dt);
			}

			var colliders = Colliders();
			var bounds = new Bounds[colliders.Count];
			var bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}
			var now = new Dictionary<Pair, bool>();
			var order = new List<Pair>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null) continue;
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
					var pair = new Pair(a, b);
					if (ignored.Contains(pair) || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
					if (!Overlap(bounds[i], bounds[j])) continue;
					now[pair] = trigger;
					order.Add(pair);
				}
			}

			var before = touching;
			touching = now;
			foreach (Pair p in order)
			{
				bool was = before.ContainsKey(p), trigger;
				if (!now.TryGetValue(p, out trigger)) continue;
				if (trigger) SendTrigger(p, was ? "OnTriggerStay" : "OnTriggerEnter");
				else SendCollision(p, was ? "OnCollisionStay" : "OnCollisionEnter", true);
			}
			foreach (var kv in before)
			{
				if (now.ContainsKey(kv.Key) || Off(kv.Key.A) || Off(kv.Key.B)) continue;
				if (kv.Value) SendTrigger(kv.Key, "OnTriggerExit");
				else SendCollision(kv.Key, "OnCollisionExit", false);
			}
		}

		// A collider switched off, or on an object switched off, loses its contacts without Exit messages,
		// as in Unity; switched on again, it gets Enter messages anew.
		internal static void Forget(Predicate<Collider> off)
		{
			foreach (Pair p in new List<Pair>(touching.Keys))
				if (off(p.A) || off(p.B)) touching.Remove(p);
		}

		static bool Off(Collider c)
		{
			return c != null && (!c.enabled || !c.gameObject.activeInHierarchy);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static void SendTrigger(Pair p, string message)
		{
			SendToBoth(p.A, message, p.B);
			SendToBoth(p.B, message, p.A);
		}

		static void SendToBoth(Collider c, string message, Collider other)
		{
			if (c == null) return;
			GameObject go = c.gameObject;
			Rigidbody rb = c.attachedRigidbody;
			if (go != null) Engine.Send(go, message, other);
			if (rb != null && !ReferenceEquals(rb.gameObject, go)) Engine.Send(rb.gameObject, message, other);
		}

		static void SendCollision(Pair p, string message, bool withContact)
		{
			if (p.A != null) SendCollisionTo(p.A, p.B, message, withContact);
			if (p.B != null) SendCollisionTo(p.B, p.A, message, withContact);
		}

		static void SendCollisionTo(Collider self, Collider other, string message, bool withContact)
		{
			Rigidbody rb = self.attachedRigidbody;
			GameObject target = rb != null ? rb.gameObject : self.gameObject;
			if (target == null) return;
			Rigidbody orb = other != null ? other.attachedRigidbody : null;
			var collision = new Collision { m_Collider = other };
			collision.m_RelativeVelocity = (orb != null ? orb.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
			if (withContact)
			{
				// The one contact point is the middle of the two boxes' overlap. Its normal lies
				// along the world axis with the least overlap and points from the other box
				// towards this one. Unity instead reports the real contact points between the
				// shapes.
				Bounds a = self.bounds, b = other.bounds;
				Vector3 lo = Max(a.min, b.min), hi = Min(a.max, b.max);
				Vector3 point = (lo + hi) * 0.5f;
				Vector3 overlap = hi - lo;
				Vector3 d = a.center - b.center;
				Vector3 normal;
				if (overlap.x <= overlap.y && overlap.x <= overlap.z) normal = new Vector3(d.x < 0 ? -1 : 1, 0, 0);
				else if (overlap.y <= overlap.z) normal = new Vector3(0, d.y < 0 ? -1 : 1, 0);
				else normal = new Vector3(0, 0, d.z < 0 ? -1 : 1);
				collision.m_Contacts = new[] { new ContactPoint { m_Point = point, m_Normal = normal, m_This = self } };
			}
			Engine.Send(target, message, collision);
		}

		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
	}
}
