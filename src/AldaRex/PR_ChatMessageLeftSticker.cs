/*
 * Adds nothing to PR_ChatMessage, and CachedType reports this subclass type.
 */
using UnityEngine;
using Newtonsoft.Json;     
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	public class PR_ChatMessageLeftSticker : PR_ChatMessage
	{
		public PR_ChatMessageLeftSticker():
			base() {}
	}
}
