/*
 * Runs the roulette betting screen. Chip buttons pick the stake, and each click on a table spot
 * takes that stake from the player's credits and lays a chip there. Spin hands off to the wheel,
 * and once the ball lands CalculateWinLost prices every chip and settles credits. chipList and
 * betButtonsList are filled together, so the chip at a given index sits on the spot at the same
 * index, and bBetIndexes stops a second chip landing on one spot. AssignNumbers has to fill the
 * shared column and colour lists before any payout, because IsCovered reads them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRex;
using CodeStage.AntiCheat.ObscuredTypes;

public class RouletteHUDMenu : Menu
{
	// Singleton method
	public static RouletteHUDMenu instance
	{
		// Finds the scene's RouletteHUDMenu on first access and caches it in s_Instance, so later
		// reads skip the scene search; it stays null, with a log, when none exists.
		get 
		{
			if (s_Instance == null)
			{				
				s_Instance = FindObjectOfType(typeof(RouletteHUDMenu)) as RouletteHUDMenu;
				if (s_Instance == null)
					Debug.Log ("Could not locate an RouletteHUDMenu object. \n You have to have exactly one RouletteHUDMenu in the scene.");
			}
  
			return s_Instance;
		}	
	}
	
	void OnApplicationQuit()
	{
		// Drops the cached static, so a later lookup searches the scene again instead of returning
		// this object.
		s_Instance = null;
	}
	
	private static RouletteHUDMenu	s_Instance = null;
	
	public RectTransform TableLayout;
	
	protected override void Started()
	{
		base.Started();
		// Each button calls the named method on this object, so renaming onChip10 and the others
		// means changing these strings too.
		btnChip10.AddEventListener 		(gameObject, "onChip10");
		btnChip30.AddEventListener 		(gameObject, "onChip30");
		btnChip50.AddEventListener 		(gameObject, "onChip50");
		btnChip100.AddEventListener 	(gameObject, "onChip100");
		btnChip200.AddEventListener 	(gameObject, "onChip200");
		btnClear.AddEventListener 		(gameObject, "onClear", "onSelectionChanged");
		btnSpin.AddEventListener 		(gameObject, "onSpin", 	"onSelectionChanged");
		
		AssignNumbers();
	}
	
	private void AssignNumbers()
	{
		// Columns step by 3: twoToOne01 gets 3, 6, ..., 36, twoToOne02 gets 2, 5, ..., 35, and
		// twoToOne03 gets 1, 4, ..., 34; zero is in none of them.
		int num = 3;
		for (int i=0; i<12; i++)
		{
			GlobalVariables.twoToOne01.Add (num);
			num += 3;
		}
		
		num = 2;
		for (int i=0; i<12; i++)
		{
			GlobalVariables.twoToOne02.Add (num);
			num += 3;
		}
		
		num = 1;
		for (int i=0; i<12; i++)
		{
			GlobalVariables.twoToOne03.Add (num);
			num += 3;
		}
		
		// Red and black each list 18 numbers and leave out zero, so colour bets lose on 0.
		int[] redNums = new int[]{1,3,5,7,9,12,14,16,18,19,21,23,25,27,30,32,34,36};
		foreach (int num1 in redNums)
		{
			GlobalVariables.redNumbers.Add (num1);
		}
		
		int[] blackNums = new int[]{2,4,6,8,10,11,13,15,17,20,22,24,26,28,29,31,33,35};
		foreach (int num1 in blackNums)
		{
			GlobalVariables.blackNumbers.Add (num1);
		}
	}
	
	private int totalBet;
	public override void Show ()
	{
		foreach (ItemAnimator itemAnim in itemAnimators)
		{
			itemAnim.ShowAnimations();
		}
	}
	
	private void SetActive()
	{
		bActive = true;
	}
	
	public override void Hide ()
	{
		foreach (ItemAnimator itemAnim in itemAnimators)
		{
			itemAnim.HideAnimations();
		}
	}
	
	protected override void OnScriptEnable()
	{
		base.OnScriptEnable();
		Messenger<RouletteBetButton>.AddListener("onBetClicked", 	onBetClicked);
		PR_Events.onPlayerRefresh += onPlayerRefresh;
	}
	
	protected override void OnScriptDisable()
	{
		base.OnScriptDisable();
		Messenger<RouletteBetButton>.RemoveListener("onBetClicked", 	onBetClicked);
		PR_Events.onPlayerRefresh -= onPlayerRefresh;
	}
	
	void onPlayerRefresh(bool freshData)
	{
	}
	
	private int curChip = 10;
	private ChipType curChipType;
	private List<Chip> chipList = new List<Chip>();
	private List<RouletteBetButton> betButtonsList = new List<RouletteBetButton>();
	/// <summary>
	/// Maps a spot's ButtonID to whether it holds a chip; true blocks any further chip there until
	/// RemoveChip sets it false or onClear empties the table.
	/// </summary>
	private Hashtable bBetIndexes = new Hashtable();
	
	public void CalculateWinLost()
	{	
		// winning sums the gross return of each chip, stake included: a 10 chip on split "17-18"
		// covers two numbers and returns 10 * 36 / 2 = 180, and on a four-number corner it returns
		// 90, with integer division dropping any remainder.
		long winning = 0;
		totalBet = 0;
		int num = RouletteBall.instance.num;
		int index = 0;
		foreach (Chip chip in chipList)
		{
			// Pairs each chip with its spot by position, which holds only while both lists are
			// added to and removed from together.
			RouletteBetButton betButton = betButtonsList[index++];
			totalBet += chip.chipValue;
			// A winning chip returns its stake times 36 over the numbers its bet covers (35 to 1 on one number,
			// 2 to 1 on a column, 1 to 1 on red).
			if (IsCovered (betButton, num))
				winning += chip.chipValue * 36 / Enumerable.Range (0, 37).Count (n => IsCovered (betButton, n));
		}
		
		StartCoroutine (ShowWinLost(winning, totalBet));
	}
	
	// Whether the bet wins on that number: the group its type names, or for the inside bets the numbers the
	// spot is named by ("17", "17-18").
	bool IsCovered(RouletteBetButton betButton, int num)
	{
		switch (betButton.betTypes[0])
		{
		case RouletteBetType.TwoToOne01: return GlobalVariables.twoToOne01.Contains (num);
		case RouletteBetType.TwoToOne02: return GlobalVariables.twoToOne02.Contains (num);
		case RouletteBetType.TwoToOne03: return GlobalVariables.twoToOne03.Contains (num);
		case RouletteBetType.Dozen01: return num >= 1 && num <= 12;
		case RouletteBetType.Dozen02: return num >= 13 && num <= 24;
		case RouletteBetType.Dozen03: return num >= 25 && num <= 36;
		case RouletteBetType.Low: return num >= 1 && num <= 18;
		case RouletteBetType.High: return num >= 19 && num <= 36;
		// Even leaves out zero explicitly, and Odd leaves it out too because 0 % 2 is 0.
		case RouletteBetType.Even: return num > 0 && num % 2 == 0;
		case RouletteBetType.Odd: return num % 2 == 1;
		case RouletteBetType.Red: return GlobalVariables.redNumbers.Contains (num);
		case RouletteBetType.Black: return GlobalVariables.blackNumbers.Contains (num);
		// Inside bets match by text: ButtonID "17-18" splits to "17" and "18", so it covers 17 and
		// 18, while "0" covers only zero.
		default: return System.Array.IndexOf (betButton.ButtonID.Split ('-'), num.ToString ()) >= 0;
		}
	}
	
	IEnumerator ShowWinLost(long winning, long totalBet)
	{
		yield return new WaitForSeconds(0.5f);
		PR_Player player = GlobalVariables.Player;
		if (winning > 0)
		{
			// Commission is a fraction of the gross win and is waived for VIP players; the (long)
			// casts below truncate the float.
			float chargeAmt = winning*GlobalVariables.commision;
			
			if (player.isVIP()) chargeAmt = 0;
			
			// The server is credited the net win, with callbackGems handling its reply, while the
			// next lines adjust the local balance separately.
			PR_PlayerBase.AddCredits (winning-(long)chargeAmt, "roulette_won", "roulette", callbackGems);
			Box_RouletteWinner.instance.Show (winning);
			player.credits += (winning-(long)chargeAmt-totalBet);
		}
		else
		{
			player.credits -= totalBet;
			
			Box_RouletteLoser.instance.Show();
		}
		// Saves the player record as JSON and fires the refresh, then brings back the table view
		// and the HUD animations for the next round.
		PR_Profile.Player = player.toJson ();
		PR_Events.FirePlayerRefreshEvent(true);
		
		RouletteCameraManager.instance.ShowTable();
		Show();
	}
	
	/// <summary>
	/// Handles the reply to AddCredits: on code 200 it updates and saves the local player, and
	/// otherwise it shows the server text or the transport error in a message box; it returns 0 in
	/// every branch.
	/// </summary>
	int callbackGems (WWW www)
	{	
		if (string.IsNullOrEmpty(www.error))
		{
			BusyIndicatorBox.instance.Hide();
			
			int code 		= -1;
			Hashtable result 	= PR_Resource.LoadData(www.text, out code);
			if (code == 200)
			{
				PR_Player player 		= GlobalVariables.Player;
				player.credits			-= totalBet;
				PR_Profile.Player 	= player.toJson();
				PR_Events.FirePlayerRefreshEvent(true);	
			}
			else
			{
				UI_MessageBox.instance.Show (null, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show (null, "Error", www.error, MessageBoxType.OK, -1, false);
		}
		
		return 0;
	}
	
	void onChip10()
	{
		curChip = 10;
	}
	
	void onChip30()
	{
		curChip = 30;
	}
	
	void onChip50()
	{
		curChip = 50;
	}
	
	void onChip100()
	{
		curChip = 100;
	}
	
	void onChip200()
	{
		curChip = 200;
	}
	
	/// <summary>
	/// Refunds the sum of every chip's stake, destroys the chips and empties all three collections
	/// together, so their indexes stay aligned.
	/// </summary>
	void onClear()
	{
		long total = 0;
		foreach (Chip chip in chipList)
		{
			total += chip.chipValue;
			chip.DestroyChip ();
		}
		
		PR_Player player 		= GlobalVariables.Player;
		player.credits			+= total;
		PR_Profile.Player 	= player.toJson();
		PR_Events.FirePlayerRefreshEvent(true);
		
		bBetIndexes.Clear ();
		chipList.Clear ();
		betButtonsList.Clear ();
	}
	
	void onSpin()
	{
		if (chipList.Count <= 0)
		{
			UI_MessageBox.instance.Show (gameObject, "Warning!", "You need to place at least one bet to spin the roulette wheel", MessageBoxType.OK, -1, false);
			return;
		}
		long commision = 0;
		// A negative balance blocks the spin with the code-3 message box, which leads to the coin
		// store.
		int curCredits = (int)GlobalVariables.Player.credits;
		if (curCredits >= 0)
		{
			PR_PlayerBase.AddCredits (-commision, "roulette_bet", "roulette");
			
			Hide();
			RouletteWheel.instance.Spin();
		}
		else
		{
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_NotEnoughCredits", MessageBoxType.OK_CANCEL, 3, true);
		}
	}
	
	public void AddChip(Chip chip)
	{
		chipList.Add (chip);
	}
	
	/// <summary>
	/// Frees the spot for a new chip and drops the chip and its spot from the lists. List.Remove
	/// takes out only the first match, which is the single entry, since a spot holds at most one
	/// chip.
	/// </summary>
	public void RemoveChip(Chip chip, RouletteBetButton betButton)
	{
		RouletteBetType betIndex = betButton.betTypes[0];
		bBetIndexes[betButton.ButtonID] = false;
		SoundManager.instance.PlaySFX (SFXType.SFX_Click, Vector3.zero, 1);
		chipList.Remove(chip);
		betButtonsList.Remove(betButton);
	}
	
	void onBetClicked(RouletteBetButton betButton)
	{
		// Clicks are ignored while the wheel spins, so bets cannot change mid-round.
		if (RouletteWheel.instance.bSpinning)
		{
			return;
		}
		
		RouletteBetType betIndex = betButton.betTypes[0];
		if (!PR_Utility.ParseBool (bBetIndexes, betButton.ButtonID))
		{
			if ((long)GlobalVariables.Player.credits >= curChip)
			{
				PR_Player player 		= GlobalVariables.Player;
				// The stake leaves credits at once, so any chip on the table is already paid for;
				// onClear gives it back.
				player.credits			-= curChip;
				PR_Profile.Player 	= GlobalVariables.Player.toJson();
				PR_Events.FirePlayerRefreshEvent(true);
				
				Chip goChip	= SpawnManager.instance.SpawnChip (Vector3.zero);
				// Passing false keeps the chip's local layout values, so the anchored position set
				// next is in TableLayout's space, at the spot's finalPos.
				goChip.transform.SetParent (TableLayout, false);
				goChip.rectTransform.anchoredPosition3D = betButton.finalPos;
				goChip.chipValue = curChip;
				betButtonsList.Add (betButton);
				AddChip (goChip);
				
				bBetIndexes[betButton.ButtonID] = true;
			}
			else
			{
				SoundManager.instance.PlaySFX (SFXType.SFX_PopupOpen, Vector3.zero, 1);
				UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_NotEnoughCredits", MessageBoxType.OK_CANCEL, 3, true);
			}
		}
	}
	
	[Header("Control Buttons")]
	public UI_ToggleButton btnChip10;
	public UI_ToggleButton btnChip30;
	public UI_ToggleButton btnChip50;
	public UI_ToggleButton btnChip100;
	public UI_ToggleButton btnChip200;
	public UI_Button btnClear;
	public UI_Button btnSpin;
	
	/// <summary>
	/// Handles the codes passed to UI_MessageBox.Show: 3, used when credits run short, opens the
	/// coin store, and 1 opens the gems store.
	/// </summary>
	void onMessageBoxOKClicked(int returnedCode)
	{
		switch (returnedCode)
		{
		case 1:
			Box_BottomBar.instance.GoToStore(ShopItemType.Gems);
			break;
		case 3:
			Box_BottomBar.instance.GoToStore(ShopItemType.Coins);
			break;
		}
	}
}
