// Part of the stand-in of the Unity engine: assets (textures keep their pixels, nothing is decoded or drawn), Resources.Load with blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width; this.height = height; format = textureFormat; mipmapCount = mipChain ? 1 : 1;
		}
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.black)); return t; } }
		static Color[] Fill(int n, Color c) { Color[] a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

		Color[] Pixels { get { int n = Math.Max(0, width * height); if (m_Pixels == null || m_Pixels.Length != n) m_Pixels = new Color[n]; return m_Pixels; } }
		public Color GetPixel(int x, int y)
		{
			if (width <= 0 || height <= 0) return Color.clear;
			x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
			return Pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }
		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[Math.Max(0, blockWidth * blockHeight)];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32() { Color[] p = Pixels; Color32[] r = new Color32[p.Length]; for (int i = 0; i < p.Length; i++) r[i] = p[i]; return r; }
		public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void SetPixels32(Color32[] colors) { Color[] p = Pixels; for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i]; }
		public void SetPixels32(Color32[] colors, int miplevel) { SetPixels32(colors); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { this.width = width; this.height = height; m_Pixels = null; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
		public void LoadRawTextureData(byte[] data) { }
		public byte[] GetRawTextureData() { return new byte[0]; }
	}

	// LoadImage reads only the size from a PNG or JPEG header (no decoding); EncodeToPNG writes the stored pixels as a real PNG.
	public static class ImageConversion
	{
		public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length == 0) return false;
			int w = 8, h = 8;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) break;
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			tex.Resize(w, h);
			return true;
		}
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int w = Math.Max(1, tex.width), h = Math.Max(1, tex.height);
			Color32[] px = tex.width > 0 && tex.height > 0 ? tex.GetPixels32() : new Color32[1];
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		public static byte[] EncodeToJPG(this Texture2D tex) { return EncodeToPNG(tex); }
		public static byte[] EncodeToJPG(this Texture2D tex, int quality) { return EncodeToPNG(tex); }

		static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4]; Be(len, 0, data.Length); s.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, td, 0); Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1; }
			byte[] c = new byte[4]; Be(c, 0, (int)~crc); s.Write(c, 0, 4);
		}
	}

	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Vector4 border { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			Sprite s = Create(texture, rect, pivot, pixelsPerUnit); s.border = border; return s;
		}
		// A blank sprite over a blank texture, as missing art is.
		internal static Sprite Blank(string name)
		{
			Texture2D t = new Texture2D(4, 4) { name = name };
			Sprite s = Create(t, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; } = 1;
		public int frequency { get; internal set; } = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public int renderQueue { get; set; } = 2000;
		T Get<T>(string n, T dflt) { return m_Props.TryGetValue(n, out object v) && v is T t ? t : dflt; }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { m_Props[name] = value; }
		public int GetInt(string name) { return Get(name, 0); }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public bool legacy { get; set; }
	}

	public sealed class AssetBundle : Object
	{
		public Object LoadAsset(string name) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
		public static AssetBundle LoadFromFile(string path) { return null; }
		public static AssetBundle LoadFromMemory(byte[] binary) { return null; }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public bool dynamic { get { return true; } }
		public int fontSize { get { return 14; } }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; uv = new Vector2[0]; }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// Assets are not shipped: a path gives what the host registered, else a blank object of the asked type named after the path.
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

		internal static void Register(string path, Object asset) { s_Registered[path] = asset; }
		internal static void ResetPlaceholders()
		{
			foreach (Object o in s_Placeholders.Values) Loop.DestroyNow(o is Component c ? c.gameObject : o);
			s_Placeholders.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (s_Registered.TryGetValue(path, out Object asset))
			{
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				if (asset is GameObject ga && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ga.GetComponent(systemTypeInstance);
				return null;
			}
			string key = path + "|" + systemTypeInstance.FullName;
			if (s_Placeholders.TryGetValue(key, out Object made) && made != null) return made;
			made = Blank(path, systemTypeInstance);
			s_Placeholders[key] = made;
			return made;
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { ResourceRequest r = new ResourceRequest { asset = Load(path, type) }; r.Finish(); return r; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Finish(); return op; }

		static Object Blank(string path, Type type)
		{
			string name = Path.GetFileName(path);
			// An untyped load has only the folder to tell what the asset is: sound folders hold clips, the rest prefabs.
			if (type == typeof(Object) && System.Text.RegularExpressions.Regex.IsMatch(path, "(sfx|sound|music|audio)[^/]*/", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				type = typeof(AudioClip);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = StandIn.Engine.Prefab(name);
				if (typeof(Component).IsAssignableFrom(type)) return prefab.AddComponent(type);
				return prefab;
			}
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type == typeof(Shader)) return Shader.Find(name);
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
