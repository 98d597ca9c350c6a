using System.Text.RegularExpressions;

/// <summary>
/// The chat bad-word filter. No word list ships with the game's config, so a minimal list is kept
/// here: level 1 words earn a warning, level 3 words a ban (the chat boxes warn at level 1 and
/// above and ban at 3 and above). Words match at the start of a word, in any case.
/// </summary>
public static class WordUtility
{
	private static readonly string[] wordsLevel1 = { "damn", "crap", "idiot", "stupid" };
	private static readonly string[] wordsLevel3 = { "fuck", "shit", "bitch", "bastard", "asshole" };

	/// <summary>
	/// Gives the text with each bad word starred out, and in level the highest level found (0
	/// when the text is clean).
	/// </summary>
	public static string ReplaceBadWords(string text, out int level)
	{
		level = 0;
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}

		int found = 0;
		text = Replace(text, wordsLevel1, 1, ref found);
		text = Replace(text, wordsLevel3, 3, ref found);
		level = found;
		return text;
	}

	private static string Replace(string text, string[] words, int wordLevel, ref int found)
	{
		foreach (string word in words)
		{
			Regex regex = new Regex(@"\b" + Regex.Escape(word), RegexOptions.IgnoreCase);
			if (regex.IsMatch(text))
			{
				if (wordLevel > found)
				{
					found = wordLevel;
				}
				text = regex.Replace(text, match => new string('*', match.Length));
			}
		}
		return text;
	}
}
