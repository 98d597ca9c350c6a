// Part of the stand-in of the Unity engine: assets (textures keep their pixels, nothing is decoded or drawn), Resources.Load with blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	// Keeps its pixels (blank until set); nothing is drawn.
	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; format = textureFormat; }
		public TextureFormat format { get; private set; }

		Color[] Pixels { get { int n = Math.Max(0, width * height); if (m_Pixels == null || m_Pixels.Length != n) m_Pixels = new Color[n]; return m_Pixels; } }
		Color GetPixel(int x, int y)
		{
			if (width <= 0 || height <= 0) return new Color(0f, 0f, 0f, 0f);
			return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}
		/// <summary>
		/// Gives the nearest pixel, with the scaled coordinates truncated and clamped to the edge.
		/// Unity blends the four neighbouring pixels instead.
		/// </summary>
		public Color GetPixelBilinear(float x, float y) { return GetPixel((int)(x * width), (int)(y * height)); }
		/// <summary>
		/// The mip level is ignored and the full-size pixels are always returned, where Unity
		/// returns the pixels of the asked mip level.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[Math.Max(0, blockWidth * blockHeight)];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32() { Color[] p = Pixels; Color32[] r = new Color32[p.Length]; for (int i = 0; i < p.Length; i++) r[i] = p[i]; return r; }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void SetPixels32(Color32[] colors) { Color[] p = Pixels; for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i]; }
		public void Apply() { }
		internal void Resize(int w, int h) { width = w; height = h; m_Pixels = null; }
	}

	// LoadImage reads only the size from a PNG or JPEG header (no decoding); EncodeToPNG writes the stored pixels as a real PNG.
	public static class ImageConversion
	{
		/// <summary>
		/// Any non-empty bytes count as loaded here, so the call returns true even when no PNG or
		/// JPEG size is found and the texture becomes 8 by 8. Unity returns false for data it
		/// cannot decode. Either way the stored pixels are left all zero rather than filled from
		/// the image.
		/// </summary>
		public static bool LoadImage(this Texture2D tex, byte[] data)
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

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset(string text) { m_Text = text ?? ""; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		internal Material() { }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
	}

	public sealed class AnimationClip : Object { }
	public sealed class AssetBundle : Object { }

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

		static Object Blank(string path, Type type)
		{
			string name = Path.GetFileName(path);
			// An untyped load has only the folder to tell what the asset is: sound folders hold clips, the rest prefabs.
			if (type == typeof(Object) && System.Text.RegularExpressions.Regex.IsMatch(path, "(sfx|sound|music|audio)[^/]*/", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				type = typeof(AudioClip);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = StandIn.Engine.Prefab(name);
				return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? prefab.AddComponent(type) : prefab;
			}
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = name };
			if (type == typeof(Material)) return new Material { name = name };
			if (type == typeof(TextAsset)) return new TextAsset("") { name = name };
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
