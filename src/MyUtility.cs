using System;
using System.Globalization;
using AldaRex;

/// <summary>
/// Small display helpers for money and profile pictures.
/// </summary>
public static class MyUtility
{
	/// <summary>
	/// Money in short form: below 1000 as it is, then K, M and B ("1.25K" with decimals, "1K"
	/// without). Amounts are cut down, never rounded up.
	/// </summary>
	public static string toShortCurrency(long amount, bool bShowDecimals = false)
	{
		long abs = Math.Abs(amount);
		string sign = amount < 0 ? "-" : string.Empty;

		double value = abs;
		string suffix = string.Empty;
		if (abs >= 1000000000L) {
			value = abs / 1000000000d;
			suffix = "B";
		} else if (abs >= 1000000L) {
			value = abs / 1000000d;
			suffix = "M";
		} else if (abs >= 1000L) {
			value = abs / 1000d;
			suffix = "K";
		}

		if (suffix == string.Empty) {
			return sign + abs.ToString(CultureInfo.InvariantCulture);
		}

		if (bShowDecimals) {
			value = (double)(Math.Floor((decimal)value * 100m) / 100m);
			return sign + value.ToString("0.##", CultureInfo.InvariantCulture) + suffix;
		}
		return sign + Math.Floor(value).ToString(CultureInfo.InvariantCulture) + suffix;
	}

	public static string toShortCurrency(this int amount, bool bShowDecimals = false)
	{
		return toShortCurrency((long)amount, bShowDecimals);
	}

	/// <summary>
	/// What UI_Image.LoadImage takes for the signed-in player's picture: the Facebook id, which
	/// it turns into the Graph picture URL; empty (the default icon stays) without one.
	/// </summary>
	public static string ProfileIconURL()
	{
		return ProfileIconURL(GlobalVariables.Player);
	}

	public static string ProfileIconURL(PR_Player player)
	{
		if (player == null) {
			return string.Empty;
		}
		return player.fb_id;
	}
}
