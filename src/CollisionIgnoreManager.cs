using UnityEngine;
using System.Collections.Generic;

// Keeps the registered colliders from colliding with the layers of their masks. A registered
// collider counts as being on the layer it was registered under; the ignores are applied again each
// fixed step so that colliders made later are covered too.
public class CollisionIgnoreManager : MonoBehaviour
{
	class Entry
	{
		public Collider collider;
		public int layer;
		public int ignoreLayerMask;
	}

	static CollisionIgnoreManager singleton;
	List<Entry> entries = new List<Entry>();

	public static CollisionIgnoreManager GetSingleton()
	{
		if(singleton == null)
			singleton = new GameObject("CollisionIgnoreManager").AddComponent<CollisionIgnoreManager>();
		return singleton;
	}

	public void AddIgnore(Collider collider, int myLayer, int ignoreLayerMask)
	{
		entries.Add(new Entry() { collider = collider, layer = myLayer, ignoreLayerMask = ignoreLayerMask });
		Apply();
	}

	void FixedUpdate()
	{
		Apply();
	}

	void Apply()
	{
		entries.RemoveAll(e => e.collider == null);
		Object[] colliders = FindObjectsOfType(typeof(Collider));
		foreach(Entry e in entries)
		{
			foreach(Collider other in colliders)
			{
				if(other != e.collider && (e.ignoreLayerMask & (1 << LayerOf(other))) != 0)
					Physics.IgnoreCollision(e.collider, other);
			}
		}
	}

	int LayerOf(Collider collider)
	{
		foreach(Entry e in entries)
		{
			if(e.collider == collider)
				return e.layer;
		}
		return collider.gameObject.layer;
	}
}
