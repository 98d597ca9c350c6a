using UnityEngine;
using System;
using System.Collections;
using System.Text;

namespace AldaRex
{
	/// <summary>
	/// HTTP transport under PR_Resource. Each request runs as a WWW in a coroutine on this
	/// component and the callback gets the finished WWW (text, or error when it failed). The
	/// component lives on its own object that survives scene loads and is made on first use.
	/// </summary>
	public class PR_Connector : MonoBehaviour
	{
		#region Singleton
		static PR_Connector s_Instance = null;

		public static PR_Connector instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(PR_Connector)) as PR_Connector;
					if (s_Instance == null)
					{
						GameObject obj = new GameObject("PR_Connector");
						s_Instance = obj.AddComponent<PR_Connector>();
						DontDestroyOnLoad(obj);
					}
				}

				return s_Instance;
			}
		}

		void OnApplicationQuit()
		{
			s_Instance = null;
		}
		#endregion

		/// <summary>
		/// GET url with data as the query string; a value is escaped unless its caller has escaped it already.
		/// </summary>
		public void HttpGetDirect(string url, Hashtable data, Func<WWW, int> callbackFunction = null)
		{
			StringBuilder query = new StringBuilder();
			if (data != null)
			{
				foreach (DictionaryEntry entry in data)
				{
					query.Append(query.Length == 0 ? "" : "&");
					query.Append(WWW.EscapeURL(entry.Key.ToString()));
					query.Append("=");
					string value = entry.Value == null ? string.Empty : entry.Value.ToString();
					query.Append(Uri.UnescapeDataString(value) == value ? WWW.EscapeURL(value) : value);
				}
			}

			string fullUrl = url;
			if (query.Length > 0)
			{
				fullUrl += (url.Contains("?") ? "&" : "?") + query.ToString();
			}

			StartCoroutine(SendRequest(fullUrl, new WWW(fullUrl), callbackFunction));
		}

		/// <summary>
		/// POST url with data as form fields.
		/// </summary>
		public void HttpPostDirect(string url, Hashtable data, Func<WWW, int> callbackFunction = null)
		{
			HttpPostDirect(url, data, null, callbackFunction);
		}

		/// <summary>
		/// POST url with data as form fields and the given request headers.
		/// </summary>
		public void HttpPostDirect(string url, Hashtable data, Hashtable headers, Func<WWW, int> callbackFunction = null)
		{
			WWWForm form = new WWWForm();
			if (data != null)
			{
				foreach (DictionaryEntry entry in data)
				{
					form.AddField(entry.Key.ToString(), entry.Value == null ? string.Empty : entry.Value.ToString());
				}
			}

			System.Collections.Generic.Dictionary<string, string> requestHeaders = form.headers;
			if (headers != null)
			{
				foreach (DictionaryEntry entry in headers)
				{
					requestHeaders[entry.Key.ToString()] = entry.Value == null ? string.Empty : entry.Value.ToString();
				}
			}

			StartCoroutine(SendRequest(url, new WWW(url, form.data, requestHeaders), callbackFunction));
		}

		IEnumerator SendRequest(string url, WWW www, Func<WWW, int> callbackFunction)
		{
			yield return www;

			if (!PR_Config.bReleaseVersion)
			{
				string reply = string.IsNullOrEmpty(www.error) ? www.text : www.error;
				Debug.Log(url + " : " + (reply != null && reply.Length > 300 ? reply.Substring(0, 300) + "..." : reply));
			}

			if (callbackFunction != null)
				callbackFunction(www);
		}
	}
}
