/*
 * Plain data record for a place cell: a name, an image URL, coin, gem and ticket amounts, and
 * VIP-required and published flags. All fields start empty, zero or false.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public class Model_Cell_Place
	{
		public string name = string.Empty;
		public string image_url = string.Empty;
		public int coins = 0;
		public int gems = 0;
		public int tickets = 0;
		public bool is_vip_required = false;
		public bool published = false;
	}
}
