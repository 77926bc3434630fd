// Part of the stand-in for the Unity engine: Resources (data files next to the assemblies) and TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] bytesValue = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytesValue); } }
		public byte[] bytes { get { return bytesValue; } }
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// <path>.json: with a ScriptableObject type asked for, that class with the file's keys as fields;
		// otherwise a file with "components" is a prefab (an inactive template GameObject) and one with a
		// top-level "type" key is a ScriptableObject of the class it names. <path>.txt/.bytes/.ship: a
		// TextAsset. A Texture/Texture2D asked for with no file: a blank Texture2D. Anything else: null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object asset;
			if (!cache.TryGetValue(path, out asset) || Object.IsNull(asset))
			{
				asset = Read(path, type);
				if (asset != null) cache[path] = asset;
			}
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		internal static void ResetState() { cache.Clear(); }

		static Object Read(string path, Type type)
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			// Unity loads a .json file under Resources as a TextAsset; this stub reads it instead
			// as a ScriptableObject or a prefab template.
			if (File.Exists(basePath + ".json"))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(basePath + ".json"),
					new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					JsonElement root = doc.RootElement;
					Type soType = null;
					if (typeof(ScriptableObject).IsAssignableFrom(type)) soType = type;
					else if (root.TryGetProperty("components", out JsonElement _))
					{
						GameObject template = BuildNode(root, null);
						template.name = root.TryGetProperty("name", out JsonElement n) ? n.GetString() : name;
						return template;
					}
					else if (root.TryGetProperty("type", out JsonElement tn)) soType = Engine.FindType(tn.GetString());
					if (soType == null) return null;
					ScriptableObject so = (ScriptableObject)Activator.CreateInstance(soType, true);
					Serializer.ApplyDefaults(so);
					MapFields(so, root, soType != type);
					Serializer.ApplyDefaults(so);
					so.name = name;
					return so;
				}
			}
			foreach (string ext in new[] { ".txt", ".bytes", ".ship" })
				if (File.Exists(basePath + ext))
					return new TextAsset { name = name, bytesValue = File.ReadAllBytes(basePath + ext) };
			// Unity's Load returns null when no asset is at the path; here a type that a Texture2D
			// can fill gets a new blank texture named with the path.
			if (type != typeof(Object) && type.IsAssignableFrom(typeof(Texture2D)))
			{
				Texture2D tex = BlankTexture();
				tex.name = path;
				return tex;
			}
			return null;
		}

		static Texture2D BlankTexture()
		{
			ConstructorInfo plain = typeof(Texture2D).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (plain != null) return (Texture2D)plain.Invoke(null);
			return (Texture2D)Activator.CreateInstance(typeof(Texture2D), 1, 1);
		}

		// A prefab node: {"name", "active", "tag", "layer", "position", "rotation" ({x,y,z,w}, or Euler
		// angles without w), "scale", "components": [{"type", "fields"}], "children": [...]}; positions are local.
		static GameObject BuildNode(JsonElement node, Transform parent)
		{
			bool root = parent == null;
			GameObject go = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
			Engine.objects.Remove(go);
			go.isAsset = true;
			go.activeSelfValue = !root && (!node.TryGetProperty("active", out JsonElement act) || act.GetBoolean());
			// A loaded Unity prefab keeps the active state it was saved with; this stub always
			// makes the root inactive and ignores its "active" key.
			if (root) go.activeSelfValue = false;
			else
			{
				// Attached before its components are added, so none of them wakes inside the inactive template.
				go.transform.parentValue = parent;
				parent.children.Add(go.transform);
			}
			if (node.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (node.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			if (node.TryGetProperty("position", out JsonElement pos)) go.transform.localPositionValue = (Vector3)MapValue(pos, typeof(Vector3), null);
			if (node.TryGetProperty("rotation", out JsonElement rot))
			{
				if (rot.TryGetProperty("w", out JsonElement _)) go.transform.localRotationValue = (Quaternion)MapValue(rot, typeof(Quaternion), null);
				else
				{
					Vector3 e = (Vector3)MapValue(rot, typeof(Vector3), null);
					go.transform.localRotationValue = Quaternion.Euler(e.x, e.y, e.z);
				}
			}
			if (node.TryGetProperty("scale", out JsonElement scale)) go.transform.localScaleValue = (Vector3)MapValue(scale, typeof(Vector3), null);
			if (node.TryGetProperty("components", out JsonElement comps))
			{
				HashSet<Component> listed = new HashSet<Component>();
				foreach (JsonElement ce in comps.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Type ct = Engine.FindType(typeName);
					if (ct == null) throw new InvalidDataException("Unknown component type " + typeName + " in a prefab");
					Component c = go.GetComponent(ct);
					if (c == null || c.GetType() != ct || listed.Contains(c)) c = go.AddComponent(ct);
					listed.Add(c);
					if (ce.TryGetProperty("fields", out JsonElement fields))
					{
						MapFields(c, fields, false);
						Serializer.ApplyDefaults(c);
					}
				}
			}
			if (node.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement ch in children.EnumerateArray())
				{
					BuildNode(ch, go.transform);
				}
			return go;
		}

		// Sets each key of the JSON object on the field (or settable property) of that name.
		static void MapFields(object target, JsonElement obj, bool skipTypeKey)
		{
			Type t = target.GetType();
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (skipTypeKey && p.Name == "type") continue;
				if (p.Name == "enabled" && target is Behaviour b) { b.enabledValue = p.Value.GetBoolean(); continue; }
				FieldInfo f = FindField(t, p.Name);
				if (f != null)
				{
					f.SetValue(target, MapValue(p.Value, f.FieldType, f.GetValue(target)));
					continue;
				}
				PropertyInfo prop = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
				if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
					prop.SetValue(target, MapValue(p.Value, prop.PropertyType, prop.CanRead ? prop.GetValue(target) : null));
				else
					throw new InvalidDataException("No field " + p.Name + " on " + t.Name);
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags);
				if (f != null) return f;
			}
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags | BindingFlags.IgnoreCase);
				if (f != null) return f;
			}
			return null;
		}

		static object MapValue(JsonElement el, Type t, object existing)
		{
			if (el.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
			if (t == typeof(bool)) return el.GetBoolean();
			if (t.IsEnum)
				return el.ValueKind == JsonValueKind.String ? Enum.Parse(t, el.GetString(), true) : Enum.ToObject(t, el.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(el.GetDouble(), t);
			if (typeof(Object).IsAssignableFrom(t)) return Load(el.GetString(), t);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, el.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in el.EnumerateArray()) a.SetValue(MapValue(e, et, null), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				IList l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement e in el.EnumerateArray()) l.Add(MapValue(e, et, null));
				return l;
			}
			object target = existing ?? Serializer.Create(t);
			MapFields(target, el, false);
			return target;
		}
	}
}
