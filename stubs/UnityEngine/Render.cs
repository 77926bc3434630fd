// Part of the stand-in for the Unity engine: Camera, Light, renderers, Mesh, Material, Shader, TextMesh, ParticleEmitter, RenderSettings and Animation, data holders that keep what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c != null && c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Draws nothing and leaves targetTexture untouched, where Unity renders the camera's view.
		/// </summary>
		public void Render() { }

		float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// Half the view's height and width at one unit in front of the camera (perspective), or in world units (orthographic).
		void HalfView(out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360);
			halfWidth = halfHeight * PixelWidth / PixelHeight;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hw, hh;
			HalfView(out hw, out hh);
			float depth = orthographic ? 1 : local.z;
			return new Vector3((local.x / (depth * hw) * 0.5f + 0.5f) * PixelWidth, (local.y / (depth * hh) * 0.5f + 0.5f) * PixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float hw, hh;
			HalfView(out hw, out hh);
			float depth = orthographic ? 1 : position.z;
			float nx = position.x / PixelWidth * 2 - 1, ny = position.y / PixelHeight * 2 - 1;
			return transform.position + transform.rotation * new Vector3(nx * hw * depth, ny * hh * depth, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
	}

	public sealed class Shader : Object
	{
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Renderer owner;

		internal Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }

		// Blends the colours and floats of start and end into this material.
		public void Lerp(Material start, Material end, float t)
		{
			var colorNames = new HashSet<string>(start.colors.Keys);
			colorNames.UnionWith(end.colors.Keys);
			foreach (string n in colorNames) colors[n] = Color.Lerp(start.GetColor(n), end.GetColor(n), t);
			var floatNames = new HashSet<string>(start.floats.Keys);
			floatNames.UnionWith(end.floats.Keys);
			foreach (string n in floatNames) floats[n] = Mathf.Lerp(start.GetFloat(n), end.GetFloat(n), t);
		}
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;

		// As in Unity, reading material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_Material == null) m_Material = new Material { owner = this };
				else if (!ReferenceEquals(m_Material.owner, this)) m_Material = new Material(m_Material) { owner = this };
				return m_Material;
			}
			set { m_Material = value; }
		}

		// A unit box around the transform, scaled and rotated with it.
		public Bounds bounds
		{
			// Unity bounds the mesh actually drawn, so any mesh other than a unit cube at the
			// origin gets different bounds here.
			get
			{
				Transform t = transform;
				Vector3 half = t.lossyScale * 0.5f;
				Quaternion r = t.rotation;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				var extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.position, extents * 2);
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class Mesh : Object { }

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetVertexCount(int count)
		{
			var next = new Vector3[count];
			Array.Copy(positions, next, Math.Min(count, positions.Length));
			positions = next;
		}

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public sealed class TextMesh : Component
	{
	}

	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float energy { get; set; }
	}

	public sealed class ParticleEmitter : Component
	{
		Particle[] m_Particles = new Particle[0];

		public bool emit { get; set; } = true;
		public int particleCount { get { return m_Particles.Length; } }

		// A copy of the live particles; writing back drops those whose energy has run out.
		public Particle[] particles
		{
			get { return (Particle[])m_Particles.Clone(); }
			set { m_Particles = Array.FindAll(value, p => p.energy > 0); }
		}

		/// <summary>
		/// Only moves and ages the particles already present: emit is never read, so no new
		/// particles appear, whereas Unity's emitter spawns them.
		/// </summary>
		public void Simulate(float deltaTime)
		{
			var next = (Particle[])m_Particles.Clone();
			for (int i = 0; i < next.Length; i++)
			{
				next[i].position += next[i].velocity * deltaTime;
				next[i].energy -= deltaTime;
			}
			particles = next;
		}
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static Color ambientLight { get; set; }
		public static float haloStrength { get; set; }
		public static float flareStrength { get; set; }
		public static Material skybox { get; set; }

		static Color Gray(float v) { Color c = Color.white; c.r = c.g = c.b = v; return c; }

		internal static void ResetState()
		{
			fog = false;
			fogColor = Gray(0.5f);
			fogDensity = 0.01f;
			ambientLight = Gray(0.2f);
			haloStrength = 0.5f;
			flareStrength = 1;
			skybox = null;
		}

		static RenderSettings() { ResetState(); }
	}

	public sealed class AnimationState
	{
		readonly Animation owner;
		readonly int index;

		internal AnimationState(Animation owner, int index) { this.owner = owner; this.index = index; }

		public float length { get { return owner.lengths[index]; } }
		public float speed { get { return owner.speeds[index]; } set { owner.speeds[index] = value; } }
		/// <summary>
		/// Nothing advances time by speed, as Unity does for a playing clip; time changes only when
		/// it is set.
		/// </summary>
		public float time { get { return owner.times[index]; } set { owner.times[index] = value; } }
	}

	public sealed class Animation : Behaviour
	{
		// The clips' states in arrays, so that a copy of the object gets its own.
		internal string[] names = new string[0];
		internal float[] lengths = new float[0], speeds = new float[0], times = new float[0];

		// The state of the clip of that name (a clip of length 0 when the game's animation assets are missing).
		public AnimationState this[string name]
		{
			get
			{
				// Unity returns null for a name with no clip; here an unknown name adds a new
				// state with speed 1 and time 0.
				int i = Array.IndexOf(names, name);
				if (i < 0)
				{
					i = names.Length;
					Array.Resize(ref names, i + 1);
					Array.Resize(ref lengths, i + 1);
					Array.Resize(ref speeds, i + 1);
					Array.Resize(ref times, i + 1);
					names[i] = name;
					speeds[i] = 1;
				}
				return new AnimationState(this, i);
			}
		}
	}
}
