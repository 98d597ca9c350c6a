// Part of the stand-in of the Unity engine: WWW and WWWForm over HttpClient to this machine only (file:// reads the file); texture decodes nothing.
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
	public class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// Requests give up after 60 seconds and end with the timeout's message as the error,
		/// unlike Unity's WWW, which sets no timeout.
		/// </summary>
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = TimeSpan.FromSeconds(60) };

		readonly ManualResetEventSlim m_DoneEvent = new ManualResetEventSlim(false);
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		Texture2D m_Texture;

		public WWW(string url) : this(url, (byte[])null, null) { }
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

		string url;
		public bool isDone { get { return m_Done; } }
		public override bool keepWaiting { get { return !m_Done; } }
		// Null on success (2xx), else the status line ("404 Not Found") or the transport error.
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
		// Nothing is decoded: a blank texture (sized from a PNG or JPEG header), none on error.
		public Texture2D texture
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				if (m_Texture == null) { m_Texture = new Texture2D(8, 8) { name = Path.GetFileName(url ?? "") }; m_Texture.LoadImage(m_Bytes); }
				return m_Texture;
			}
		}
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }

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
				// The device reaches this machine only: no outside host is asked.
				if (!new Uri(url).IsLoopback)
				{
					// Any host other than this machine fails here with this error and no request,
					// unlike Unity, which sends the request to that host.
					m_Error = "Cannot resolve destination host";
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

	// Fields sent url-encoded (application/x-www-form-urlencoded).
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data
		{
			get
			{
				StringBuilder s = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
					s.Append(s.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				return Encoding.UTF8.GetBytes(s.ToString());
			}
		}
	}
}
