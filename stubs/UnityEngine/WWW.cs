// Part of the stand-in of the Unity engine: WWW and WWWForm over HttpClient (file:// reads the file); texture decodes nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = TimeSpan.FromSeconds(60) };

		readonly ManualResetEventSlim m_DoneEvent = new ManualResetEventSlim(false);
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		Texture2D m_Texture;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			lock (Loop.s_PendingWWW) Loop.s_PendingWWW.Add(this);
			Task.Run(() => Fetch(url, postData, headers));
		}
		WWW() { }

		internal static WWW Completed(string url, string text, string error)
		{
			WWW w = new WWW { url = url };
			w.m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
			w.m_Error = error;
			w.Finish();
			return w;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public float uploadProgress { get { return m_Done ? 1f : 0f; } }
		public int bytesDownloaded { get { return m_Done ? m_Bytes.Length : 0; } }
		public override bool keepWaiting { get { return !m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_Done) return "";
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Dictionary<string, string> responseHeaders { get { return m_Done ? m_ResponseHeaders : new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				if (m_Texture == null) { m_Texture = new Texture2D(8, 8) { name = Path.GetFileName(url ?? "") }; m_Texture.LoadImage(m_Bytes); }
				return m_Texture;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		public AudioClip GetAudioClip() { return new AudioClip { name = url }; }
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(); }
		public AssetBundle assetBundle { get { return null; } }
		public ThreadPriority threadPriority { get; set; }
		public void LoadImageIntoTexture(Texture2D texture) { if (m_Done) texture.LoadImage(m_Bytes); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }
		public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s ?? ""); }
		public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }

		internal void Wait(TimeSpan timeout) { m_DoneEvent.Wait(timeout); }

		void Finish()
		{
			m_Done = true;
			m_DoneEvent.Set();
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(url.Substring(7));
					if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
					else m_Error = "Couldn't open file " + path;
					return;
				}
				using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (postData != null) req.Content = new ByteArrayContent(postData);
					bool hasType = false;
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (req.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
							if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							hasType |= string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase);
						}
					if (req.Content != null && !hasType) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
					{
						m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						Dictionary<string, string> rh = new Dictionary<string, string>();
						rh["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
						foreach (var h in resp.Headers.Concat(resp.Content.Headers)) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						m_ResponseHeaders = rh;
						if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				m_Error = inner.Message;
			}
			finally { Finish(); }
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string> m_FileNames = new List<string>(), m_Types = new List<string>();
		readonly string m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
		bool m_Multipart;

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { Add(fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Multipart = true;
			Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
		}
		void Add(string name, byte[] data, string file, string type) { m_Fields.Add(new KeyValuePair<string, byte[]>(name, data)); m_FileNames.Add(file); m_Types.Add(type); }

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" } };
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream s = new MemoryStream();
				void W(string t) { byte[] b = Encoding.UTF8.GetBytes(t); s.Write(b, 0, b.Length); }
				for (int i = 0; i < m_Fields.Count; i++)
				{
					if (m_Multipart)
					{
						W("--" + m_Boundary + "\r\nContent-Type: " + m_Types[i] + "\r\nContent-disposition: form-data; name=\"" + m_Fields[i].Key + "\"");
						if (m_FileNames[i] != null) W("; filename=\"" + m_FileNames[i] + "\"");
						W("\r\n\r\n");
						s.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
						W("\r\n");
					}
					else
					{
						if (i > 0) W("&");
						W(WebUtility.UrlEncode(m_Fields[i].Key) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(m_Fields[i].Value)));
					}
				}
				if (m_Multipart) W("--" + m_Boundary + "--\r\n");
				return s.ToArray();
			}
		}
	}
}
