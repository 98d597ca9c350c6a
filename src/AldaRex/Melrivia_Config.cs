namespace AldaRex
{
	/// <summary>
	/// Where the Melrivia account service is. With PR_Config's bLocalHost on, the local host of
	/// PR_Config serves it too.
	/// </summary>
	public static class Melrivia_Config
	{
		public static string remoteHost = "https://melrivia.example";

		/// <summary>
		/// This app's referral code, the last part of the registration path.
		/// </summary>
		public static string referral = "aldarex";

		public static string Host
		{
			get
			{
				if (PR_Config.instance.bLocalHost)
					return PR_Config.instance.localHost;
				return remoteHost;
			}
		}
	}
}
