using UnityEngine;
using System.Collections;
using System;

namespace AldaRex
{
	/// <summary>
	/// Requests that combine several kinds of record in one reply.
	/// </summary>
	public class PR_Combinations : PR_Resource
	{
		/// <summary>
		/// Tournaments, clan wars and boss fights of the given type ("all" for every one), each as
		/// a top-level array next to "code".
		/// </summary>
		public static void GetAllLeaderboards(string type, Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails(ref data);
			data.Add("type", type);

			Get("/combinations/leaderboards", data, callbackFunction);
		}
	}
}
