using System;

namespace Lordatec.MMText
{
	public partial class MMText
	{
		/// <summary>
		/// Short form used for player names: Samsung-safe codes, no syllable breaks, as the full calls
		/// for names pass.
		/// </summary>
		public static string processText (string original_text, int EncodedText)
		{
			return processText (original_text, EncodedText, true, false);
		}

		/// <summary>
		/// Unicode text goes to Zawgyi through Rabbit first, then to the XP form through the same table
		/// as ZG2XP.
		/// </summary>
		public static string Uni2XP(String s)
		{
			return ZG2XP(Rabbit.uni2zg(s));
		}
	}
}
