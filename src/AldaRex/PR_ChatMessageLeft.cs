/*
 * Adds only the test01 int property to PR_ChatMessage. The base constructor's GetType call makes
 * CachedType report this subclass.
 */
using UnityEngine;
using Newtonsoft.Json;     
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	public class PR_ChatMessageLeft : PR_ChatMessage
	{
		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_ChatMessageLeft()
		{
		}

		// Test
		public int test01{get; set;}
	}

}
