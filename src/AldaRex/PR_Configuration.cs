using UnityEngine;
using System.Collections;
using System;

namespace AldaRex
{
	/// <summary>
	/// Server configurations by name ("game", "iap"); the reply holds the configuration under
	/// message.data, which ConfigurationsManager stores.
	/// </summary>
	public class PR_Configuration : PR_Resource
	{
		public static void GetConfiguration(string type, Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails(ref data);
			data.Add("type", type);

			Get("/configurations", data, callbackFunction);
		}
	}
}
