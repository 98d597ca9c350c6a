/*
 * Converts Myanmar text between encodings through an intermediate form named XP. processText first
 * brings input into XP (Unicode through Uni2XP, Zawgyi through ZG2XP, XPartial unchanged), then
 * optionally inserts syllable breaks with MyBreak.parser. It can also shift the Myanmar block into
 * another code range with ShiftCodes. The zawgi and xp tables are paired by index and drive string
 * replacement in both directions.
 */
using System;
using System.Text;

namespace Lordatec.MMText
{
	public partial class MMText
	{
		

		/// <summary>
		/// Entry i here and entry i of xp form one replacement pair; both arrays must keep the same
		/// length and order because the loops index one array by the other's length.
		/// </summary>
		static string[] zawgi = { 
			"န္႔",
			"န္႔",
			"္",
			"်",
			"ျ",
			"ြ",
			"ွ",
			"ၚ",
			"ၥ",
			"ၦ",
			"ၧ",
			"ၨ",
			"ၩ",
			"ၪ",
			"ၫ",
			"ၬ",
			"ၭ",
			"ၮ",
			"ၯ",
			"ၰ",
			"ၱ",
			"ၲ",
			"ၳ",
			"ၴ",
			"ၵ",
			"ၶ",
			"ၷ",
			"ၸ",
			"ၹ",
			"ၺ",
			"ၻ",
			"ၼ",
			"ၽ",
			"ၾ",
			"ၿ",
			"ႀ",
			"ႁ",
			"ႂ",
			"ႃ",
			"ႄ",
			"ႅ",
			"ႆ",
			"ႇ",
			"ႈ",
			"ႉ",
			"ႊ",
			"ႋ",
			"ႌ",
			"ႍ",
			"ႎ",
			"ႏ",
			"႑",
			"႒",
			"႔",
			"႕",
			"႖",
			"႗",
			"ြၽ",
			"ွၽ",
			"႐",
			"ၫ",
			"႑"
		};
		
		static string[] xp = {
			"န့်",
			"န့်",
			"်",
			"ႀ",
			"ႅ",
			"ႍ",
			"႐",
			"ါၗ",
			"ၨ",
			"ၩ",
			"ၩ",
			"ၪ",
			"ၫ",
			"ၬ",
			"ၭ",
			"ၮ",
			"ၰ",
			"ဍၲ",
			"ၳၲၳ",
			"ၴ",
			"ၵ",
			"ၵ",
			"ၷ",
			"ၷ",
			"ၸ",
			"ၹ",
			"ၺ",
			"ၻ",
			"ၼ",
			"ၽ",
			"ၾ",
			"ၿ",
			"ႀ",
			"ႄ",
			"ႅ",
			"ႄ",
			"ႅ",
			"ႄ",
			"ႅ",
			"ႄ",
			"ႌ",
			"ႏ",
			"႑",
			"႒",
			"႐႐ဴ",
			"ႎ",
			"ၥ",
			"ၦ",
			"ၧ",
			"ဵ",
			"ၙ",
			"ဏၱ",
			"ၘ",
			"႔",
			"႕",
			"ၶ",
			"ဋၮ",
			"ႁ",
			"ႂ",
			"ရ",
			"ည",
			"ဏၱ"
		};

		public const int TEXT_ZAWGYI = 0;
		public const int TEXT_UNICODE = 1;
		public const int TEXT_XPartial = 2;
		
		/// <summary>
		/// Returns true for any input, including null.
		/// </summary>
		public static bool isTextZawGyiProbably (string s)
		{
				return true;
		}
		private static bool charIsEnter(char c)
		{
			if (c == '\n')
				return true;
			return false;
		}
		
		private static bool charIsBreak(char c)
		{
			// 0x200b is the zero-width space; together with space and tab it marks a break.
			if (c == (char) 0x200b || c == ' ' || c == '\t')
				return true;
			return false;
		}
		
		public static string processText (string original_text, int EncodedText, bool SamsungSafe, bool SyllabelBreak)
		{
			// Any other EncodedText value leaves the text as given.
			switch (EncodedText) {
			case TEXT_UNICODE:
				original_text = Uni2XP(original_text);
				break;
			case TEXT_XPartial:
				break;
			case TEXT_ZAWGYI:
				original_text = ZG2XP(original_text);
				break;
			}
			if (SyllabelBreak)
				original_text = MyBreak.parser(original_text);
			
			if(SamsungSafe)
			{
				original_text = ShiftCodes(original_text);
			}
			return original_text;
		}
		
		public static string ShiftCodes(string s)
		{
			StringBuilder buf = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				// Only the Myanmar block U+1000..U+109F is moved: U+1000 becomes U+E000 and U+109F
				// becomes U+E09F, inside the Private Use Area, while every other character is
				// copied unchanged.
				if (s[i]>=0x1000 && s[i] <= 0x109f)
				{
					buf.Append ((char)(s[i]+0xD000));
				}
				else buf.Append (s[i]);
			}	
			return buf.ToString();
		}
		
		public static string XP2ZG(String s)
		{
			// Pairs are applied first to last, each on the previous result, so reordering the
			// tables can change the output.
			for (int i = 0; i < xp.Length; i++) {
				s = s.Replace(xp[i], zawgi[i]);
		    }
			return s;
		}

		public static string ZG2UNI (String s)
		{
			return Rabbit.zg2uni (s);
		}
		
		public static string ZG2XP(String s)
		{
			// Applies the pairs in the opposite order from XP2ZG, last to first.
			for (int i = xp.Length-1; i >=0 ; i--) {
				s = s.Replace(zawgi[i], xp[i]);
		    }
			return s;
	
		}
		
		/// <summary>
		/// Linear scan that returns false for an empty array.
		/// </summary>
		private static bool isContain (char[] array, char c)
		{
			for (int i = 0; i < array.Length; i++)
				if (array [i] == c)
					return true;
			return false;
		}
	}

}
