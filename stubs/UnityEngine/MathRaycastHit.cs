// Part of the stand-in for the Unity engine: RaycastHit, filled in by Physics.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }

		public Transform transform
		{
			get
			{
				if (rigidbody != null) return rigidbody.transform;
				if (collider != null) return collider.transform;
				return null;
			}
		}
	}
}
