/*
 * Runs a home screen that slides a strip of places sideways, moves a vehicle image along with it,
 * and sends its buttons to store, purchase and info boxes. Show fills the coin and gem texts from
 * the player and starts GoToIndex after two seconds. The next and previous handlers step
 * curPlaceIndex and start the same coroutine with no delay. GoToIndex hides Box_GameInfo, tweens
 * the strip and then the vehicle, and shows Box_GameInfo again once both moves have had time to
 * finish. The instance property finds the scene's component on first use and keeps it until the
 * application quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Box_MyHome : HUDBox {
	
	private static Box_MyHome s_Instance = null;
	
	public static Box_MyHome instance{
		get{
			if(s_Instance == null){
				s_Instance =  FindObjectOfType(typeof(Box_MyHome)) as Box_MyHome;
				if (s_Instance == null){
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	void OnApplicationQuit()
	{
	    // release reference on exit
	    s_Instance = null;
	}
	
	#region variables
	public UI_Button 	btnCoins;
	public UI_Button 	btnGems;
	public UI_Button 	btnPlace;
	public UI_Button 	btnMore;
	public UI_Button 	btnHouses;
	public UI_Button 	btnCars;

	public UnityEngine.UI.Image 	imgVehicle;
	public UnityEngine.UI.Image 	imgPlace;
	public FontSelector txtCoins;
	public FontSelector txtGems;

	public RectTransform 	transformPlaces;

	/// <summary>
	/// Current place, where -1 means none has been chosen yet.
	/// </summary>
	int 	curPlaceIndex = -1;
	int 	placeOffset = 1250;
	/// <summary>
	/// Places run from 0 to 8, and onNextPlace refuses to step to 9.
	/// </summary>
	int 	maxPlaceIndex = 9;


	#endregion


	#region ManagedUpdate
	protected override void Started()
	{
		base.Started();
		btnCoins.AddEventListener(this.gameObject, "onCoins", "onSelectionChanged");
		btnGems.AddEventListener(this.gameObject, "onGems", "onSelectionChanged");
		btnPlace.AddEventListener(this.gameObject, "onPlace", "onSelectionChanged");
		btnMore.AddEventListener(this.gameObject, "onMore", "onSelectionChanged");
		btnHouses.AddEventListener(this.gameObject, "onHouses", "onSelectionChanged");
		btnCars.AddEventListener(this.gameObject, "onCars", "onSelectionChanged");
	}
	#endregion

	public void Show(int placeIndex)
	{
		base.Show();

		txtCoins.SetText(GlobalVariables.Player.credits.ToString());
		txtGems.SetText(GlobalVariables.Player.gems.ToString());
		curPlaceIndex = placeIndex;
		StartCoroutine(GoToIndex(placeIndex, 2f));

	}


	#region CallBacks

	protected override void onBack()
	{
		foreach(ItemAnimator itemAnimator in itemAnimators)
			itemAnimator.HideAnimations();
 
		bActive = false;
		Box_GameInfo.instance.Hide();
		MainMenuManager.instance.CreateBox(MenuType.MainMenu);

	}

	private void onNextPlace()
	{
		curPlaceIndex++;
		if(curPlaceIndex >= maxPlaceIndex)
		{
			curPlaceIndex--;
			return;
		}

		StartCoroutine(GoToIndex(curPlaceIndex, 0f));

	}
	private void onPreviousPlace()
	{
		curPlaceIndex--;
		// Stepping back past the first place leaves the screen through onBack instead of moving.
		if(curPlaceIndex < 0)
		{
			onBack();
			return;
		}
	
		StartCoroutine(GoToIndex(curPlaceIndex, 0f));
	}

	IEnumerator GoToIndex(int index, float delay)
	{
		yield return new WaitForSeconds(delay);

		// Callers set curPlaceIndex to the target before starting this coroutine, so only a target
		// of -1 skips hiding the info box.
		if(curPlaceIndex != -1)
		{
			Box_GameInfo.instance.Hide();
		}

		curPlaceIndex = index;

		// For place 2 with an offset of 1250, the strip goes to x = -3750 and the vehicle below
		// goes to x = 3750, so both move by the same amount in opposite directions.
		Vector3 placeToMove = new Vector3(-((curPlaceIndex +1) * placeOffset), 0, 0);

		transformPlaces.DOAnchorPos3D(placeToMove, 1f, true);
		
		// move vehicle
		yield return new WaitForSeconds(0.5f);
		Vector3 newVehiclePos = new Vector3((curPlaceIndex +1) * placeOffset, imgVehicle.rectTransform.anchoredPosition3D.y, 0);
		imgVehicle.rectTransform.DOAnchorPos3D(newVehiclePos, 1f, true);

		yield return new WaitForSeconds(1f);
		Box_GameInfo.instance.Show();

	}

	#region CallBacks
	private void onCoins()
	{
		Box_BottomBar.instance.GoToStore(ShopItemType.Coins);
	}
	private void onGems()
	{
		Box_BottomBar.instance.GoToStore(ShopItemType.Gems);
	}
	private void onPlace()
	{
		// While this box is active the daily coin limit box opens; otherwise the current menu box
		// is destroyed and this one is shown.
		if(bActive)
		{
			Box_DailyCoinLimit.instance.Show();
		}
		else
		{
			MainMenuManager.instance.DestroyBox();
			Show();
		}
	}
	private void onMore()
	{
		
	}
	private void onHouses()
	{
		Box_BuyHouses.instance.Show();
	}
	private void onCars()
	{
		Box_BuyCars.instance.Show();
	}
	
	#endregion
	#endregion
}
