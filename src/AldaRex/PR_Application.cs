using Newtonsoft.Json.Linq;

namespace AldaRex
{
	/// <summary>
	/// The application a social post came from; title_en is its English title.
	/// </summary>
	public class PR_Application : PR_Resource
	{
		public string slug = string.Empty;
		public string title_en = string.Empty;

		public PR_Application()
		{
		}

		public PR_Application(JObject data)
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			// The base reads the localised title object.
			base.SetData(data);

			slug = PR_Utility.ParseString(data, "slug", false);
			title_en = PR_Utility.ParseString(title, "en", false);
		}
	}
}
