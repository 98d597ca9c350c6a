using System.Collections;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	/// <summary>
	/// One entry of the Facebook friends list ("data" of /me/friends and /me/invitable_friends):
	/// the Facebook id and the name. Built from a JObject for the scroller rows and from a
	/// Hashtable where AldaRex reads the Graph reply with MiniJSONL.
	/// </summary>
	public class PR_FacebookFriend : BaseEnhancedScrollerData
	{
		public string id = string.Empty;
		public string name = string.Empty;

		public PR_FacebookFriend()
		{
		}

		public PR_FacebookFriend(JObject data)
		{
			this.socialType = SocialType.FacebookFriend;
			SetData(data);
		}

		public PR_FacebookFriend(Hashtable data)
		{
			this.socialType = SocialType.FacebookFriend;
			SetData(data);
		}

		/// <summary>
		/// The Graph id is a plain string, so the base "_id" parsing is not used.
		/// </summary>
		public override void SetData(JObject data)
		{
			id = PR_Utility.ParseString(data, "id", false);
			name = PR_Utility.ParseString(data, "name", false);

			CastData();
		}

		public override void SetData(Hashtable data)
		{
			id = PR_Utility.ParseString(data, "id");
			name = PR_Utility.ParseString(data, "name");

			CastData();
		}
	}
}
