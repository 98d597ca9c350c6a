using Newtonsoft.Json.Linq;

namespace AldaRex
{
	/// <summary>
	/// Counts of right and wrong answers for one situation, shown as an analytics row; the
	/// situation's title sits in data.
	/// </summary>
	public class PR_AnalyticsEvent : BaseEnhancedScrollerData
	{
		public JObject data = new JObject();
		public int count_right = 0;
		public int count_wrong = 0;
		public int total_count = 0;

		public PR_AnalyticsEvent()
		{
		}

		public PR_AnalyticsEvent(JObject data)
		{
			this.socialType = SocialType.AnalyticsEvent;
			SetData(data);
		}

		override public void SetData(JObject data)
		{
			base.SetData(data);

			this.data = PR_Utility.ParseHashtable(data, "data");
			count_right = PR_Utility.ParseInt(data, "count_right");
			count_wrong = PR_Utility.ParseInt(data, "count_wrong");
			total_count = PR_Utility.ParseInt(data, "total_count");

			CastData();
		}
	}
}
