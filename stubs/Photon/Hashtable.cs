// Stand-in of Photon's ExitGames.Client.Photon.Hashtable (Photon3Unity3D): a Dictionary<object, object>
// whose indexer answers null for a missing key instead of throwing.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}

		internal Hashtable Copy()
		{
			Hashtable copy = new Hashtable();
			foreach (KeyValuePair<object, object> entry in this)
				copy[entry.Key] = entry.Value;
			return copy;
		}

		// Photon's property update: a null value removes the key.
		internal void Merge(Hashtable changes)
		{
			foreach (KeyValuePair<object, object> entry in changes.Copy())
			{
				if (entry.Value == null)
					Remove(entry.Key);
				else
					base[entry.Key] = entry.Value;
			}
		}
	}
}
