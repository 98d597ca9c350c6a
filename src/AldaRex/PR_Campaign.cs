/*
 * Holds one campaign and its advertisements, copied from a server Hashtable by SetData. Callers
 * read the public fields directly.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
	public class PR_Campaign : PR_Resource
	{
		public string title = string.Empty;
		public string campaign_id = string.Empty;
		public string campaign_key = string.Empty;

        public ArrayList advertisements;

        private Func<WWW, int> callbackMiddleware;
        //############################################################
        //PR_Campaign

        public PR_Campaign() {}
		public PR_Campaign(Hashtable data) { SetData(data); }

		public void SetData(Hashtable data)
		{
			title = PR_Utility.ParseString(data, "title");
			campaign_id = PR_Utility.ParseString(data, "campaign_id");
			campaign_key = PR_Utility.ParseString(data, "campaign_key");
            // Kept as a raw ArrayList; the entries are not turned into typed objects here.
            advertisements = PR_Utility.ParseArrayList(data, "advertisements");
		}
	}
}
