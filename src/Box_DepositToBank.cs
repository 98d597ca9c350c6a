/*
 * Lets the player move coins or gems into the bank in fixed steps chosen with a slider. Show picks
 * the currency and sets the slider range from the current balance. onSliderChanged converts slider
 * steps into an amount and previews the remaining balance, and onExchange sends that amount to the
 * server and reports the result in a message box.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class Box_DepositToBank : HUDBox 
{	
	public FontSelector txtBankMoney;
	public FontSelector txtAmountToExchange;
	public UI_Slider slider;
	public UI_Button btnExchange;
	public GameObject objCoins;
	public GameObject objGems;

	private	static Box_DepositToBank		s_Instance	= null;
	/// <summary>
	/// The whole balance of the chosen currency, read from the player at Show time.
	/// </summary>
	private int	maxAmount;
	private bool isCoin;
	private int amountToExchange;
	private float	exchangeRate = 1;

	public static Box_DepositToBank instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_DepositToBank) ) as Box_DepositToBank;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override protected void Started()
	{
		base.Started ();
		btnExchange.AddEventListener(gameObject, "onExchange", "onSelectionChanged");
		slider.AddEventListener (gameObject, "onSliderChanged");
	}

	public void Show(bool isCoin = true)
	{
		base.Show ();
		this.isCoin = isCoin;
		slider.slider.minValue = 0;
		objCoins.SetActive (false);
		objGems.SetActive (false);
		maxAmount = (int)PR_Player.Player.credits;
		if (!isCoin) {
			objGems.SetActive (true);
			maxAmount = (int)PR_Player.Player.gems;
		} else {
			objCoins.SetActive (true);
		}
		txtBankMoney.SetText (maxAmount.ToString ());
		if(isCoin){
			// Each slider step is 500 coins or 50 gems, and integer division drops any remainder:
			// 1,234 coins give a maximum of 2 steps, so at most 1,000 coins can be deposited.
			slider.slider.maxValue = maxAmount / 500;
		}else{
			slider.slider.maxValue = maxAmount / 50;
		}
		// Reset on every Show so an amount from an earlier opening is not sent.
		slider.slider.value = 0;
		amountToExchange = 0;
		txtAmountToExchange.SetText ("0");
	}

	void onSliderChanged(float val)
	{
		if(isCoin){
			// At step 2 with 1,234 coins, amountToExchange is 1,000 and the bank label shows 234
			// left.
			amountToExchange = (int)(val * 500);
		}else{
			amountToExchange = (int)(val * 50);
		}

		txtBankMoney.SetText ((maxAmount - amountToExchange).ToString());
		txtAmountToExchange.SetText (amountToExchange.ToString());
	}

	public void onExchange()
	{
		// Hidden before the request, so only the busy indicator shows while waiting.
		Hide ();
		BusyIndicatorBox.instance.ShowWithoutBackground();
		if (isCoin) {
			PR_Player.StoreCreditsInBank(amountToExchange, callbackExchange);
		} else {
			PR_Player.StoreGemsInBank(amountToExchange, callbackExchange);
		}
	}

	protected int callbackExchange(WWW www){
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int statusCode = -1;
			// Only the status code is used; a non-200 reply shows the raw response text.
			Hashtable reservationData = PR_Resource.LoadData (www.text, out statusCode);
			if (statusCode == 200) {
				UI_MessageBox.instance.Show (null, "ID_Successful", "ID_SuccessfullyDeposited", MessageBoxType.OK, -1, true);
			} else {
				UI_MessageBox.instance.Show (null, "ID_Error", www.text, MessageBoxType.OK, -1, true);
			}
		} else {
			UI_MessageBox.instance.Show (null, "ID_Error", www.error, MessageBoxType.OK, -1, true);
		}
		return 0;
	}
}
