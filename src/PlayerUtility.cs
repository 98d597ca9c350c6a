/*
 * Routes currency grants and balance reads to either coins or gems, depending on
 * GlobalVariables.bIsCoins, forwarding grants to PR_PlayerBase.
 */
using UnityEngine;
using AldaRex;

public class PlayerUtility  {

	public static void AddCredits (int betMoney, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null) {
		// A zero amount returns before any request is made; negative amounts are still forwarded.
		if (betMoney == 0) return;

		if (GlobalVariables.bIsCoins) {
			AldaRex.PR_PlayerBase.AddCredits(betMoney, iapID, gameType, callbackFunction);
		} else {
			AldaRex.PR_PlayerBase.AddGems(betMoney, iapID, gameType, callbackFunction);
		}
	}

	/// <summary>
	/// Same coin-or-gem routing as AddCredits, but targeted at player_id and carrying a
	/// notification type.
	/// </summary>
	public static void AddCreditsForPlayer (string player_id ,int betMoney, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null) {
		if (betMoney == 0) return;
		
		if (GlobalVariables.bIsCoins) {
			AldaRex.PR_PlayerBase.AddCreditsForPlayer(player_id, betMoney, notification_type, iapID, gameType, callbackFunction);
		} else {
			AldaRex.PR_PlayerBase.AddGemsForPlayer(player_id, betMoney, notification_type, iapID, gameType, callbackFunction);
		}
	}

	public static int GetPlayerCreditsLeft () {
		// Credits are read first and replaced by gems when bIsCoins is false; the int cast
		// truncates any fractional part.
		int val = (int) GlobalVariables.Player.credits;
		
		if ( GlobalVariables.bIsCoins == false ) {
			val = (int) GlobalVariables.Player.gems;
		}
		
		return val;
	}
}
