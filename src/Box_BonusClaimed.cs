/*
 * Shows the coins and gems won from an hourly or daily bonus, credits them to the player and tells
 * the server the bonus was claimed. Show adds a house bonus (daily) or a car bonus (hourly), read
 * from the player's key-value data, to each positive base amount before crediting and displaying
 * it. ShowOnly displays given amounts without crediting or claiming. After a successful claim, a
 * local notification is scheduled for when the next bonus is due. Closing the box sends
 * OnBonusTimeSynced to the listener.
 */
using UnityEngine;
using System;
using AldaRex;

public class Box_BonusClaimed : HUDBox
{     
    public GameObject objCoins;
    public GameObject objGems;
    public FontSelector txtCoins;
	public FontSelector txtGems;
	
    private GameObject listener;
    
    private static Box_BonusClaimed s_Instance = null;
    public static Box_BonusClaimed instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BonusClaimed)) as Box_BonusClaimed;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }
	
	/// <summary>
	/// Both reward rows are hidden first, and a row is shown only when its base amount is above
	/// zero. A zero or negative base therefore skips both the extra bonus and the credit.
	/// </summary>
	public void Show(GameObject listener, int coins, int gems, bool bDaily)
	{
		base.Show();
		SoundManager.instance.PlaySFX(SFXType.SFX_Won, Vector3.zero);
		
		this.listener = listener;
        objCoins.SetActive(false);
		objGems.SetActive(false);
        
        // The sku tags the coin and gem grants as coming from the hourly or the daily bonus.
        string sku = "hourly_bonus";
        if (bDaily)
        {
            sku = "daily_bonus";
        }
        
        if (coins > 0)
        {
            objCoins.SetActive(true);
            if (bDaily)
            {
                // Example: a daily bonus of 500 coins with cur_house_bonus_credits at 100 credits
                // the player and displays 600.
                coins += PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_house_bonus_credits");
            }
            else
            {
                coins += PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_car_bonus_credits");
            }

            PR_PlayerBase.AddCredits(coins, sku, PR_Config.instance.appSKU);
            txtCoins.SetText(coins.ToString(), true);
        }
        if (gems > 0)
        {
            if (bDaily)
            {
                gems += PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_house_bonus_gems");
            }
            else
            {
                gems += PR_Utility.ParseInt(GlobalVariables.Player.key_value_data, "cur_car_bonus_gems");
            }

            objGems.SetActive(true);
            PR_PlayerBase.AddGems(gems, sku, PR_Config.instance.appSKU);
            txtGems.SetText(gems.ToString(), true);
        }
		
		// The claim is sent whatever the amounts were, after the local credit has been applied.
		if (bDaily)
		{
			PR_Player.ClaimDailyBonus(callbackClaimedDailyBonus);		
		}
		else
		{
			PR_Player.ClaimHourlyBonus(callbackClaimedHourlyBonus);
		}
	}
    
    /// <summary>
    /// Display only: nothing is credited, no claim is sent, and the listener from an earlier Show
    /// is kept.
    /// </summary>
    public void ShowOnly(int coins, int gems)
    {
        base.Show();
        objCoins.SetActive(false);
        objGems.SetActive(false);
        
        if (coins > 0)
        {
            objCoins.SetActive(true);
            txtCoins.SetText(coins.ToString(), true);
        }
        if (gems > 0)
        {
            objGems.SetActive(true);
            txtGems.SetText(gems.ToString(), true);
        }
    }
    
	protected override void onBack ()
	{
		base.onBack ();
		if (listener != null)
		{
			listener.SendMessage("OnBonusTimeSynced");	
		}
	}
	
	private int callbackClaimedHourlyBonus(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            string message = Localisation.instance.GetText("ID_HourlyBonusReady", ELanguage.Myanmar_Zawgyi);
            // 3600 seconds, so the hourly reminder fires one hour after a successful claim. A
            // failed claim schedules nothing.
            int seconds = 3600;
            PR_PushNotificationsManager.instance.ScheduleLocalNotifications(DateTime.Now.AddSeconds(seconds), message, null, true);
        }

        return 0;
    }

    private int callbackClaimedDailyBonus(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            string message = Localisation.instance.GetText("ID_DailyBonusReady", ELanguage.Myanmar_Zawgyi);
            // 3600 × 23 = 82800 seconds, so the daily reminder fires 23 hours after the claim.
            int seconds = 3600 * 23;
            PR_PushNotificationsManager.instance.ScheduleLocalNotifications(DateTime.Now.AddSeconds(seconds), message, null, true);
        }

        return 0;
    }
}
