/*
 * Seven difficulty levels as string identifiers; the fields are static but not readonly, so they
 * can be reassigned.
 */
namespace PhotonEnums
{
	public class GameSettings
	{
		public static string Easy = "easy";
		public static string Medium = "medium";
		public static string Hard = "hard";
		public static string Advanced = "advanced";
		public static string Pro = "pro";
		public static string Extreme = "extreme";
		public static string Insane = "insane";
	}
}
