using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using UnityEngine;

namespace AldaRex
{
	/// <summary>
	/// RestSharp transport for the Melrivia account service, the counterpart of PR_Resource for
	/// WWW. Requests run asynchronously and the callback gets the IRestResponse on a worker thread,
	/// so callers that touch the UI queue their work with Loom.QueueOnMainThread.
	/// </summary>
	public class BaseModel
	{
		/// <summary>
		/// GET url with the parameters and the body's fields as the query string.
		/// </summary>
		public static void GetDirect(string url, Hashtable parameters, object body, Hashtable headers, Func<IRestResponse, int> callbackFunction = null, bool bShowLog = false)
		{
			RestRequest request = CreateRequest(Method.GET, parameters, headers);
			if (body != null)
			{
				foreach (JProperty p in JObject.FromObject(body).Properties())
				{
					request.AddQueryParameter(p.Name, ToText(p.Value));
				}
			}
			Execute(url, request, callbackFunction, bShowLog);
		}

		/// <summary>
		/// POST url. The body goes as JSON when the headers ask for application/json, otherwise as
		/// form fields (one per public field of the body object or entry of a Hashtable body).
		/// </summary>
		public static void PostDirect(string url, Hashtable parameters, object body, Hashtable headers, Func<IRestResponse, int> callbackFunction = null, bool bShowLog = false)
		{
			RestRequest request = CreateRequest(Method.POST, parameters, headers);
			if (body != null)
			{
				if (IsJson(headers))
				{
					request.AddParameter("application/json", JsonConvert.SerializeObject(body), ParameterType.RequestBody);
				}
				else
				{
					foreach (JProperty p in JObject.FromObject(body).Properties())
					{
						request.AddParameter(p.Name, ToText(p.Value), ParameterType.GetOrPost);
					}
				}
			}
			Execute(url, request, callbackFunction, bShowLog);
		}

		static RestRequest CreateRequest(Method method, Hashtable parameters, Hashtable headers)
		{
			RestRequest request = new RestRequest(method);
			if (parameters != null)
			{
				foreach (DictionaryEntry entry in parameters)
				{
					request.AddQueryParameter(entry.Key.ToString(), entry.Value == null ? string.Empty : entry.Value.ToString());
				}
			}
			if (headers != null)
			{
				foreach (DictionaryEntry entry in headers)
				{
					// The content type is set with the body.
					if (string.Equals(entry.Key.ToString(), "content-type", StringComparison.OrdinalIgnoreCase))
						continue;
					request.AddHeader(entry.Key.ToString(), entry.Value == null ? string.Empty : entry.Value.ToString());
				}
			}
			return request;
		}

		static void Execute(string url, RestRequest request, Func<IRestResponse, int> callbackFunction, bool bShowLog)
		{
			if (bShowLog && !PR_Config.bReleaseVersion)
				Debug.Log(request.Method + " " + url);

			RestClient client = new RestClient(url);
			client.ExecuteAsync(request, (response, handle) => {
				if (bShowLog && !PR_Config.bReleaseVersion)
					Debug.Log(url + " : " + (int)response.StatusCode + " " + response.Content);

				if (callbackFunction != null)
					callbackFunction(response);
			});
		}

		static bool IsJson(Hashtable headers)
		{
			if (headers == null)
				return false;
			foreach (DictionaryEntry entry in headers)
			{
				if (string.Equals(entry.Key.ToString(), "content-type", StringComparison.OrdinalIgnoreCase)
					&& entry.Value != null && entry.Value.ToString().Contains("json"))
					return true;
			}
			return false;
		}

		static string ToText(JToken token)
		{
			if (token.Type == JTokenType.Null)
				return string.Empty;
			if (token.Type == JTokenType.String)
				return (string)token;
			return token.ToString(Formatting.None);
		}
	}
}
