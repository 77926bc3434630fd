// Part of the stand-in for the Unity engine: serializer defaults and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serializer
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		// Unity's own plain serializable classes (they carry no [Serializable] here).
		internal static bool IsEngineSerializable(Type t)
		{
			return t.Assembly == engineAssembly && (t.Name == "GUIStyle" || t.Name == "GUIContent" || t.Name == "GUIStyleState" || t.Name == "RectOffset");
		}

		internal static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
				|| typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
			if (IsEngineSerializable(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != engineAssembly && t.Assembly != typeof(object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static bool IsUserStruct(Type t)
		{
			return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != engineAssembly
				&& t.Assembly != typeof(object).Assembly;
		}

		static bool IsSerializableType(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| IsSerializableClass(t) || (t.IsValueType && (t.Assembly == engineAssembly || IsUserStruct(t)));
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// Fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized].
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != engineAssembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
						yield return f;
		}

		internal static object Create(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static void SetText(object content, string text)
		{
			Type t = content.GetType();
			PropertyInfo p = t.GetProperty("text");
			if (p != null && p.CanWrite) p.SetValue(content, text);
			else t.GetField("text")?.SetValue(content, text);
		}

		// What Unity's serializer leaves in a scene or asset object: no null strings, serializable class
		// fields, arrays or lists. A GUIContent made here is named after the field holding the object it sits
		// in, or after its own field when it sits directly on the component or asset.
		internal static void ApplyDefaults(object target) { Fill(target, target.GetType(), null, 0); }

		static void Fill(object obj, Type type, string holder, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(obj);
				string name = holder ?? f.Name;
				if (ft == typeof(string))
				{
					if (v == null) f.SetValue(obj, "");
				}
				else if (IsSerializableClass(ft))
				{
					f.SetValue(obj, FillValue(v, ft, name, f.Name, depth));
				}
				else if (IsUserStruct(ft))
				{
					if (depth < 7) { Fill(v, ft, f.Name, depth + 1); f.SetValue(obj, v); }
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializableType(ft.GetElementType()))
				{
					Type et = ft.GetElementType();
					Array a = (Array)v ?? Array.CreateInstance(et, 0);
					if (IsSerializableClass(et))
						for (int i = 0; i < a.Length; i++) a.SetValue(FillValue(a.GetValue(i), et, name, f.Name, depth), i);
					f.SetValue(obj, a);
				}
				else if (IsList(ft) && IsSerializableType(ft.GetGenericArguments()[0]))
				{
					Type et = ft.GetGenericArguments()[0];
					IList l = (IList)v ?? (IList)Activator.CreateInstance(ft);
					if (IsSerializableClass(et))
						for (int i = 0; i < l.Count; i++) l[i] = FillValue(l[i], et, name, f.Name, depth);
					f.SetValue(obj, l);
				}
			}
		}

		// contentName: the text a new GUIContent gets; fieldName: the holder name for what sits inside.
		static object FillValue(object v, Type t, string contentName, string fieldName, int depth)
		{
			if (v == null)
			{
				v = Create(t);
				if (t.Assembly == engineAssembly && t.Name == "GUIContent") SetText(v, contentName);
			}
			if (depth < 7 && !IsEngineSerializable(t)) Fill(v, t, fieldName, depth + 1);
			return v;
		}
	}

	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Serializer.Create(original.GetType());
				CopyFields(original, copy, typeof(Object), map);
				copy.name = original.name + "(Clone)";
				copy.hideFlags = original.hideFlags;
				return copy;
			}

			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			root.activeSelfValue = source.isAsset || source.activeSelfValue;
			root.transform.localPositionValue = place ? position : source.transform.position;
			root.transform.localRotationValue = place ? rotation : source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform))
				{
					Component cc = (Component)pair.Value;
					CopyFields(c, cc, StopType(c), map);
					if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
				}
			foreach (GameObject go in root.Tree())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed && go.activeInHierarchy) Engine.Wake(c);
			return original is Component ? (Object)map[original] : root;
		}

		static Type StopType(Component c)
		{
			if (c is MonoBehaviour) return typeof(MonoBehaviour);
			if (c is Behaviour) return typeof(Behaviour);
			return typeof(Component);
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.activeSelfValue = source.activeSelfValue;
			go.tag = source.tag;
			go.layer = source.layer;
			go.hideFlags = source.hideFlags;
			go.transform.localPositionValue = source.transform.localPositionValue;
			go.transform.localRotationValue = source.transform.localRotationValue;
			go.transform.localScaleValue = source.transform.localScaleValue;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = go;
				go.components.Add(cc);
				cc.OnAdded();
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.destroyed) continue;
				GameObject cg = CloneTree(child.go, map);
				cg.transform.parentValue = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		// Copies every instance field declared below stop, remapping references into the copy.
		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			// Private and [NonSerialized] fields are copied too; Unity's Instantiate carries over
			// only the fields its serializer keeps.
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			// Null stays null here; Unity's serializer gives a null field of a serializable class
			// a new instance in the copy.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Array a && t.GetArrayRank() == 1)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(Remap(e, map));
				return copy;
			}
			if (Serializer.IsSerializableClass(t))
			{
				// Shared references stay shared through the map here; Unity's serializer stores
				// plain serializable classes by value, so each field holding the same object gets
				// its own copy.
				if (map.TryGetValue(v, out object done)) return done;
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				CopyFields(v, copy, null, map);
				return copy;
			}
			if (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(object).Assembly)
			{
				CopyFields(v, v, null, map);
				return v;
			}
			return v;
		}
	}
}
