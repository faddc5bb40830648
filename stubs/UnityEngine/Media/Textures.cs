// Stand-in for UnityEngine's image assets (Texture, Texture2D, RenderTexture, Sprite, Material, Shader): plain holders.
// Texture2D keeps a Color32 pixel array, takes its size from PNG/JPEG headers and encodes real PNGs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

	public class Texture : Object
	{
		protected int w = 2, h = 2;

		internal Texture()
		{
		}

		public int width => w;
		public int height => h;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			w = width;
			h = height;
		}
	}

	public class Texture2D : Texture
	{
		Color32[] pixels = new Color32[4];

		internal Texture2D()
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Reset(width, height);
		}

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		void Reset(int width, int height)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			pixels = new Color32[w * h];
		}

		/// <summary>
		/// Only the PNG or JPEG header is read, to get the size; the pixels stay zeroed rather than
		/// decoded as in Unity. Unreadable data leaves an 8x8 texture of zeroed pixels instead of
		/// Unity's error image.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable = false)
		{
			if (!ImageSize(data, out int iw, out int ih))
			{
				Reset(8, 8);
				return false;
			}
			Reset(iw, ih);
			return true;
		}

		static int BE(byte[] d, int i)
		{
			return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
		}

		static bool ImageSize(byte[] d, out int iw, out int ih)
		{
			iw = ih = 0;
			if (d == null || d.Length < 10)
				return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				iw = BE(d, 16);
				ih = BE(d, 20);
				return iw > 0 && ih > 0;
			}
			if (d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int i = 2;
			while (i + 9 < d.Length && d[i] == 0xFF)
			{
				int m = d[i + 1];
				if (m == 0xFF)
				{
					i++;
					continue;
				}
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					ih = (d[i + 5] << 8) | d[i + 6];
					iw = (d[i + 7] << 8) | d[i + 8];
					return iw > 0 && ih > 0;
				}
				i += m == 0x01 || (m >= 0xD0 && m <= 0xD8) ? 2 : 2 + ((d[i + 2] << 8) | d[i + 3]);
			}
			return false;
		}

		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
				pixels[y * w + x] = new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		}

		static byte B(float v)
		{
			return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
		}

		public Color GetPixel(int x, int y)
		{
			Color32 c = pixels[Math.Clamp(y, 0, Math.Max(0, h - 1)) * w + Math.Clamp(x, 0, Math.Max(0, w - 1))];
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		// No screen exists: the read area is opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = destY; y < destY + (int)source.height; y++)
				for (int x = destX; x < destX + (int)source.width; x++)
					SetPixel(x, y, new Color(0f, 0f, 0f, 1f));
		}

		/// <summary>
		/// This stub does nothing here, whereas Unity uploads pixel changes to the GPU; GetPixel
		/// already sees SetPixel's writes because both use the same array.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * (alpha ? 4 : 3)];
				for (int y = h - 1; y >= 0; y--)
				{
					int k = 1;
					for (int x = 0; x < w; x++)
					{
						Color32 c = pixels[y * w + x];
						row[k++] = c.r;
						row[k++] = c.g;
						row[k++] = c.b;
						if (alpha)
							row[k++] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			byte[] ihdr = { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, (byte)(alpha ? 6 : 2), 0, 0, 0 };
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
			}
			crc = ~crc;
			int n = data.Length;
			s.Write(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
			s.Write(body);
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}
	}

	public class Sprite : Object
	{
		internal Sprite() : this(new Texture2D(), new Rect(0, 0, 2, 2), Vector2.zero, 100f)
		{
		}

		Sprite(Texture2D tex, Rect r, Vector2 pivotPixels, float ppu)
		{
			texture = tex;
			rect = r;
			pivot = pivotPixels;
			pixelsPerUnit = ppu;
		}

		public Texture2D texture { get; }
		public Rect rect { get; }
		public Vector2 pivot { get; }
		public float pixelsPerUnit { get; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite(texture, rect, new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader()
		{
		}

		/// <summary>
		/// An unknown name gets a new, cached shader in this stub, whereas Unity returns null.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader s))
				found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal int ownerId;

		internal Material() : this(Shader.Find("Standard"))
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			props["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var p in source.props)
				props[p.Key] = p.Value;
		}

		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		T Get<T>(string prop)
		{
			return props.TryGetValue(prop, out object v) && v is T t ? t : default(T);
		}

		public void SetColor(string prop, Color value) => props[prop] = value;
		public Color GetColor(string prop) => Get<Color>(prop);
		public void SetFloat(string prop, float value) => props[prop] = value;
		public float GetFloat(string prop) => Get<float>(prop);
		public void SetTexture(string prop, Texture value) => props[prop] = value;
		public Texture GetTexture(string prop) => Get<Texture>(prop);
		/// <summary>
		/// This stub returns true for any property already set, and always for _MainTex, whereas
		/// Unity asks the material's shader.
		/// </summary>
		public bool HasProperty(string prop) => props.ContainsKey(prop) || prop == "_MainTex";
	}
}
