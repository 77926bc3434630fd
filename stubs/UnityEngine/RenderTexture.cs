// Part of the stand-in for the Unity engine: Texture, Texture2D, RenderTexture, MovieTexture and their format enums.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }

	public class Texture : Object
	{
		int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		// Nothing is drawn, so the pixels read are blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>
		/// Empty in this stub; Unity's Apply uploads the texture's changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool isPowerOfTwo { get; set; }
		public bool useMipMap { get; set; }
		internal bool created;

		public bool Create() { created = true; return true; }
		public void Release() { created = false; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			// Unity's GetTemporary may hand back a pooled texture; this stub always makes a new
			// one, and ReleaseTemporary only clears its created flag.
			return new RenderTexture(width, height, depthBuffer) { format = format };
		}

		public static void ReleaseTemporary(RenderTexture temp) { temp.Release(); }
	}

	// A movie plays for its duration in real time (0 for a blank movie, so it ends at once).
	public sealed class MovieTexture : Texture
	{
		AudioClip m_AudioClip;
		bool playing;
		float startedAt;

		internal MovieTexture() { }

		public float duration { get; internal set; }

		public AudioClip audioClip
		{
			get
			{
				if (m_AudioClip == null) m_AudioClip = new AudioClip { name = name, length = duration };
				return m_AudioClip;
			}
		}

		public bool isPlaying { get { return playing && Time.realtimeSinceStartup - startedAt < duration; } }

		public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
	}
}
