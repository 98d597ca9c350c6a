/*
 * Adds nothing to PR_ChatMessage; its own type is what CachedType reports.
 */
using UnityEngine;
using Newtonsoft.Json;     
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	public class PR_ChatMessageRight : PR_ChatMessage
	{
		public PR_ChatMessageRight():
			base() {}
	}
}
