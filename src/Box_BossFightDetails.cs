/*
 * Details view of a boss fight. It shows the boss's stake, the amount that can be won and the
 * localised description, choosing the coin or gem fields by which reward is positive. It also
 * writes the fight into GlobalVariables.bossFight. Back reopens the boss fight box, and
 * Leaderboards records BossFightMenu in lastMenu before opening the leaderboard menu.
 */
using UnityEngine;
using AldaRex;

public class Box_BossFightDetails : HUDBox
{     
    public GameObject objCoins;
    public GameObject objGems;
    public FontSelector txtBossMoney;
    public FontSelector txtAmountCanTake;
    public FontSelector txtRewards;
    
    public UI_Button btnLeaderboards;
    
    private static Box_BossFightDetails s_Instance = null;
	
    public static Box_BossFightDetails instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BossFightDetails)) as Box_BossFightDetails;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }
    
    protected override void Started()
    {
        base.Started();
        
        btnLeaderboards.AddEventListener(gameObject, "onLeaderboards");
    }
    
    public void Show(PR_BossFight bossFight)
    {
        base.Show();
        GlobalVariables.bossFight = bossFight;
        objCoins.SetActive(false);
        objGems.SetActive(false);
        int bankAmount = 0;
        int amount = 0;
        // Same precedence as the boss fight box: coins win when both rewards are positive, and
        // when neither is positive both texts show 0.
        if(bossFight.credits > 0)
        {
            objCoins.SetActive(true);
            amount = bossFight.credits;
            bankAmount = bossFight.dealer_credits;
        }
        else if(bossFight.gems > 0)
        {
            objGems.SetActive(true);
            amount = bossFight.gems;
            bankAmount = bossFight.dealer_gems;
        }
        txtBossMoney.SetText(bankAmount.ToString());
        txtAmountCanTake.SetText(amount.ToString());
        txtRewards.SetText(bossFight.localised_description);
    }
    
    protected override void onBack ()
    {
        // Reopening the boss fight box blanks it and sends a fresh boss fight request.
        Box_BossFight.instance.Show();
        Hide();
    }
    
    void onLeaderboards()
    {
        Hide();
        GlobalVariables.lastMenu = MenuType.BossFightMenu;
        MainMenuManager.instance.CreateBox(MenuType.LeaderboardMenu);
    }
}
