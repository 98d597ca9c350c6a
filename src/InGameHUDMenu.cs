/*
 * Runs the in-game HUD for a dice round: coin and gem counters, a pause button, and a cup and
 * plate that are animated to reveal the dice. AssignDices is a coroutine that sets the dice
 * sprites, spins and shakes the plate, and lifts the cup. It then settles bets through
 * AnimalsBetManager, shows Box_DiceResult and lowers the cup. On the master client it also resets
 * room properties and restarts the round. The counters refresh on SetupMenu and whenever
 * PR_Events.onPlayerRefresh fires while the script is enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class InGameHUDMenu : Menu
{
	private static InGameHUDMenu s_Instance = null;

	public static InGameHUDMenu instance{
		get{
			if(s_Instance == null){
				s_Instance =  FindObjectOfType(typeof(InGameHUDMenu)) as InGameHUDMenu;
				if (s_Instance == null){
					Debug.Log("Could not locate an InGameHUDMenu object. \n You have to have exactly one InGameHUDMenu in the scene.");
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

	public UI_Button 	btnPause;
	public UnityEngine.UI.Image[] 	imgDices;
	public Sprite[] 	spriteDices;
	public FontSelector txtCoins;
	public FontSelector txtGems;
	public ItemAnimator animatorCup;
	public RectTransform objCup;
	public RectTransform objPlate;
	/// <summary>
	/// Plate position captured in Started; onSpiralCompleted snaps the plate back to it after each
	/// spiral.
	/// </summary>
	Vector3 plateOrigPos;

	protected override void Started()
	{
		base.Started();
		btnPause.AddEventListener(this.gameObject, "onPause", "onSelectionChanged");

		plateOrigPos = objPlate.anchoredPosition3D;
	}

	public void UpdatePlayerInfo()
	{
		// Any exception while reading the player or setting the texts is swallowed, so the
		// counters keep their previous values.
		try{
		AldaRex.PR_Player Player = GlobalVariables.Player;
		txtCoins.SetText(  MyUtility.toShortCurrency(Player.credits, true));
		txtGems.SetText(  MyUtility.toShortCurrency(Player.gems, true));
		}catch(Exception exc)
		{
			
		}
	}

	public override void SetupMenu()
	{
		base.SetupMenu();
		UpdatePlayerInfo();

		AnimalsBetManager.instance.ResetChips();

		animatorCup.HideAnimations(0f);
		objCup.DORotate(new Vector3(0, 0, 0),0.5f).SetEase(Ease.OutQuart);
		
	}
	/// <summary>
	/// Each score is used as an index into spriteDices, so every score must be below
	/// spriteDices.Length and there can be no more scores than imgDices.
	/// </summary>
	public IEnumerator AssignDices(int[] diceScores)
	{

		int index = 0;
		foreach(int diceIndex in diceScores)
		{
			imgDices[index].sprite = spriteDices[diceIndex];
			index++;
		}

		yield return new WaitForSeconds(1f);

		SoundManager.instance.PlaySFX (SFXType.SFX_DiceRolling,Vector3.zero , 1f);

		objPlate.DOSpiral(2f, Vector3.right, SpiralMode.Expand,5f,3f,0f,true).OnComplete(onSpiralCompleted)
			;
		objPlate.DOShakeRotation(3f,40, 5, 10, true );



		// Copied before the bets are settled below, so later changes to animalBets do not alter
		// the array passed to Box_DiceResult.
		int[] refAnimalBets = (int[])AnimalsBetManager.instance.animalBets.Clone();

		// Four seconds covers the three-second shake and the two-second spiral with its snap-back.
		yield return new WaitForSeconds(4f);

		animatorCup.ShowAnimations();
		// hide the cup
		objCup.DORotate(new Vector3(0, 0, -100),0.5f).SetEase(Ease.OutQuart);
		yield return new WaitForSeconds(3f);




		int winnings = AnimalsBetManager.instance.CalculateWinningAndResetBets(diceScores);

		StartCoroutine(AnimalsBetManager.instance.MoveChipsToDealer());

		Box_DiceResult.instance.Show(diceScores, refAnimalBets,  winnings);

		// The full sequence takes about 15 seconds (1 + 4 + 3 + 7), and the master client adds one
		// more second before restarting.
		yield return new WaitForSeconds(7f);

		animatorCup.HideAnimations();
		// show the cup
		objCup.DORotate(new Vector3(0, 0, 0),0.5f).SetEase(Ease.OutQuart);

		// Only the master client resets room properties and restarts the round, so each room
		// restarts once per round.
		if(PhotonNetwork.isMasterClient)
		{
			PhotonUtility.SetRoomProperties(PhotonEnums.Room.CurCardIndex, 0);
			PhotonGameManager.instance.ResetRoomProperties(false);
			
			yield return new WaitForSeconds(1f);
			PhotonGameManager.instance.RestartGameRound();
			
			
		}
	}

	private void onSpiralCompleted()
	{
		objPlate.DOAnchorPos3D(plateOrigPos, 0.1f, true).SetEase(Ease.OutQuart);
	}

	protected override void OnScriptEnable()
	{
		AldaRex.PR_Events.onPlayerRefresh += onPlayerRefresh;
	}
	
	protected override void OnScriptDisable()
	{
		AldaRex.PR_Events.onPlayerRefresh -= onPlayerRefresh;
	}

	private void onPlayerRefresh(bool val)
	{
		UpdatePlayerInfo();
	}
	
	#region CallBack
	void onPause()
	{
		Box_Pause.instance.Show();
	}
	private void onMessageBoxOKClicked(int returnedCode)
	{
		// Only return code 2 clears slot_index, leaves the room, fades and loads the menu; other
		// codes do nothing.
		if(returnedCode == 2)
		{
			if(PhotonNetwork.player != null && PhotonNetworkManager.instance != null)
			{
				// clearing value
				PhotonNetworkManager.instance.ClearPlayerProperties(PhotonNetwork.player, "slot_index");
			}
			// leaving room
			if(PhotonNetwork.room != null)
				PhotonNetwork.LeaveRoom(true);

			FadeManager.instance.FadeIn();

			GlobalVariables.bShowAds = true;
			StartCoroutine(Box_Pause.instance.LoadMenu(1f)); 
			
			
		}
	}
	#endregion
}
