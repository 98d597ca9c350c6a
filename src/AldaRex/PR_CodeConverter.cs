using Lordatec.MMText;

namespace AldaRex
{
	/// <summary>
	/// Myanmar text encodings (Zawgyi and Unicode) over Lordatec.MMText.
	/// </summary>
	public static class PR_CodeConverter
	{
		public enum MyanmarFontType
		{
			Zawgyi,
			Unicode
		}

		/// <summary>
		/// The same values under the name some callers use.
		/// </summary>
		public static class Encoding
		{
			public const MyanmarFontType Zawgyi = MyanmarFontType.Zawgyi;
			public const MyanmarFontType Unicode = MyanmarFontType.Unicode;
		}

		/// <summary>
		/// Zawgyi when MMText judges the text probably Zawgyi, else Unicode.
		/// </summary>
		public static MyanmarFontType DetectEncoding(string text)
		{
			if (MMText.isTextZawGyiProbably(text))
				return MyanmarFontType.Zawgyi;
			return MyanmarFontType.Unicode;
		}

		public static string ConvertZawgyiToUnicode(string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			return MMText.ZG2UNI(text);
		}

		/// <summary>
		/// Unicode to MMText's XP form, then XP to Zawgyi.
		/// </summary>
		public static string ConvertUnicodeToZawgyi(string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			return MMText.XP2ZG(MMText.Uni2XP(text));
		}
	}
}
