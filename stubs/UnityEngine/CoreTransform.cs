// Part of the stand-in for the Unity engine: Transform (hierarchy and local/world maths).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 localPositionValue = new Vector3(0f, 0f, 0f);
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScaleValue : Mul(parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null) t = t.parentValue;
				return t;
			}
		}

		// Unity 4's parent assignment keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (value == parentValue) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				List<GameObject> before = go.ActiveTree();
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				localScaleValue = value == null ? scale : Div(scale, value.lossyScale);
				Engine.ActivationChanged(before, go.ActiveTree());
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = localPositionValue + localRotationValue * Mul(localScaleValue, p);
			return parentValue == null ? w : parentValue.TransformPoint(w);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = parentValue == null ? p : parentValue.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(localRotationValue) * (l - localPositionValue), localScaleValue);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : TransformDirection(translation));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotationValue = localRotationValue * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void LookAt(Transform target)
		{
			Vector3 dir = target.position - position;
			if (dir.magnitude > 1e-6f) rotation = Quaternion.LookRotation(dir);
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// A name or a path of names ("a/b") below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
