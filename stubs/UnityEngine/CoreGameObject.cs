// Part of the stand-in for the Unity engine: GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		Transform transformValue;

		/// <summary>
		/// Any string is kept as tag here; Unity raises an error for a tag not defined in its tag
		/// manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any number is kept here; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transformValue = new Transform();
			transformValue.go = this;
			components.Add(transformValue);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformValue; t != null; t = t.parent)
					if (!t.go.activeSelfValue) return false;
				return true;
			}
		}

		// Unity 4: reading gives activeInHierarchy, writing is SetActive.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			List<GameObject> before = ActiveTree();
			activeSelfValue = value;
			Engine.ActivationChanged(before, ActiveTree());
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> before = ActiveTree();
			foreach (GameObject go in Tree()) go.activeSelfValue = state;
			Engine.ActivationChanged(before, ActiveTree());
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(transformValue, list);
			return list;
		}
		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform c in t.children) AddTree(c, list);
		}
		internal List<GameObject> ActiveTree()
		{
			List<GameObject> list = Tree();
			list.RemoveAll(g => !g.activeInHierarchy);
			return list;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			c.OnAdded();
			Serializer.ApplyDefaults(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("AddComponent: script '" + className + "' not found");
				return null;
			}
			return AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			foreach (GameObject go in Tree())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			return result.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), false), c => (T)c);
		}

		// Active scene objects only.
		public static GameObject Find(string name)
		{
			// Names are compared whole here, so a name with '/' never matches; Unity's Find walks
			// such a name as a path down the hierarchy.
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && !go.isAsset && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.Deliver(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in Tree())
				if (!go.destroyed && go.activeInHierarchy) received |= Engine.Deliver(go, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}
}
