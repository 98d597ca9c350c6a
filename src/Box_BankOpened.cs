/*
 * Menu of the opened bank. Each of the four buttons opens either the withdraw box or the deposit
 * box, passing true for coins and false for gems. The handlers are wired by their names as strings
 * in Started, so each string must keep matching its handler.
 */
using UnityEngine;

public class Box_BankOpened : HUDBox
{     
    public UI_Button btnWithdrawCoins;
	public UI_Button btnWithdrawGems;
	public UI_Button btnDepositCoins;
	public UI_Button btnDepositGems;
	
    private static Box_BankOpened s_Instance = null;
	
    public static Box_BankOpened instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BankOpened)) as Box_BankOpened;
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
        // Each string names one of the private handlers below, and renaming a handler without its
        // string disconnects that button.
        btnWithdrawCoins.AddEventListener(gameObject, "onWithdrawCoins");
        btnWithdrawGems.AddEventListener(gameObject, "onWithdrawGems");
        btnDepositCoins.AddEventListener(gameObject, "onDepositCoins");
        btnDepositGems.AddEventListener(gameObject, "onDepositGems");
    }
    
	private void onWithdrawCoins()
	{
		// The same convention holds in both the withdraw and deposit boxes: true selects coins,
		// false selects gems.
		Box_WithdrawFromBank.instance.Show(true);	
	}
	
	private void onWithdrawGems()
	{
		Box_WithdrawFromBank.instance.Show(false);	
	}
	
	private void onDepositCoins()
	{
		Box_DepositToBank.instance.Show(true);	
	}
	
	private void onDepositGems()
	{
		Box_DepositToBank.instance.Show(false);	
	}
}
