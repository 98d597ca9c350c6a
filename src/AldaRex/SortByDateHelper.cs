using System.Collections.Generic;

namespace AldaRex
{
	/// <summary>
	/// Orders chat messages oldest first by created_at.
	/// </summary>
	public class SortByDateHelper : IComparer<PR_ChatMessage>
	{
		public int Compare(PR_ChatMessage a, PR_ChatMessage b)
		{
			if (a == null || b == null)
			{
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			}
			return a.created_at.CompareTo(b.created_at);
		}
	}
}
