// Stand-in of the Unity engine: renderers, materials, meshes, textures (blank), fonts, sounds (not played) and other assets. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material current;
		// False while the material is shared with the object it was copied from.
		bool ownMaterial;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;

		// As in Unity, reading the material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (current == null)
					current = new Material();
				else if (!ownMaterial)
					current = new Material(current);
				ownMaterial = true;
				return current;
			}
			set
			{
				current = value;
				ownMaterial = true;
			}
		}

		internal override void CopyFrom(Component source)
		{
			Renderer r = (Renderer)source;
			enabled = r.enabled;
			castShadows = r.castShadows;
			current = r.current;
			ownMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class MeshFilter : Component
	{
		Mesh current;

		public Mesh mesh
		{
			get
			{
				if (current == null)
					current = new Mesh();
				return current;
			}
			set { current = value; }
		}

		internal override void CopyFrom(Component source)
		{
			current = ((MeshFilter)source).current;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];

		public Mesh()
		{
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity computes the mesh's normals from its triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity recomputes the mesh's bounds from its vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}

		// The unit cube of CreatePrimitive.
		internal static Mesh Cube()
		{
			Mesh m = new Mesh();
			m.name = "Cube";
			List<Vector3> v = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
			m.vertices = v.ToArray();
			m.triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
			return m;
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		/// <summary>
		/// The mipmap argument is ignored here; in Unity, true gives the texture a mipmap chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		// A blank 1x1 placeholder (Resources.Load).
		internal Texture2D(string name)
		{
			this.name = name;
			width = 1;
			height = 1;
			format = TextureFormat.ARGB32;
		}

		// The image file it was loaded from (WWW), until something draws on it.
		byte[] loadedImage;

		internal void SetSize(int w, int h)
		{
			width = w;
			height = h;
		}

		internal void Load(int w, int h, byte[] image)
		{
			SetSize(w, h);
			loadedImage = image;
		}

		// Loads a PNG or JPEG (its size, and the image for EncodeToPNG); false, the texture unchanged, for other bytes.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!WWW.ImageSize(data, out w, out h))
				return false;
			Load(w, h, data);
			return true;
		}

		// Nothing is rendered, so the pixels stay blank (and the image loaded is drawn over).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			loadedImage = null;
		}

		// The image it was loaded from, as it came (nothing here decodes, so a JPEG stays a JPEG);
		// else a real PNG of the texture's size, every pixel transparent.
		public byte[] EncodeToPNG()
		{
			if (loadedImage != null)
				return loadedImage;
			int w = Math.Max(1, width), h = Math.Max(1, height);
			byte[] raw = new byte[h * (1 + w * 4)];
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(raw, 0, raw.Length);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			PutInt(header, 0, w);
			PutInt(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			PutInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			Buffer.BlockCopy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			PutInt(crc, 0, (int)Crc32(body));
			s.Write(crc, 0, 4);
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		/// <summary>
		/// The depth argument is ignored here; Unity gives the texture a depth buffer with that
		/// many bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
		Material fontMaterial;

		internal Font(string name)
		{
			this.name = name;
		}

		public Material material
		{
			get
			{
				if (fontMaterial == null)
					fontMaterial = new Material();
				return fontMaterial;
			}
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip(string name)
		{
			this.name = name;
		}
	}

	// Nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
		}

		internal override void CopyFrom(Component source)
		{
			base.CopyFrom(source);
			AudioSource a = (AudioSource)source;
			clip = a.clip;
			volume = a.volume;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string name, string text)
		{
			this.name = name;
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class PhysicMaterial : Object
	{
	}
}
