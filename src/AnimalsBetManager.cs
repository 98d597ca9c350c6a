/*
 * Keeps the local player's stake on each of six animals, turns button presses into bets, and
 * animates chip sprites between seats, betting spots and the dealer. Start binds each button to an
 * onAnimal handler. That handler calls IncreasePlayerBet, which checks bCanBet and credits,
 * deducts the stake, updates animalBets and its label, rescales the markers through CheckBets, and
 * passes the bet to PhotonNetworkManager.CreateChips. The CreateChips coroutine spawns one chip
 * per minimum bet and records it in chipsList, which ResetChips or MoveChipsToDealer later
 * empties. CalculateWinningAndResetBets sums the stakes on the rolled animals and zeroes every
 * bet.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

public class AnimalsBetManager : MonoBehaviour
{
	public Transform parentText;
	public RectTransform myPlayerSlot;
	public RectTransform dealerSlot;
	/// <summary>
	/// Indexed by seat slot index; the local player's own seat is drawn at myPlayerSlot instead of
	/// its entry here.
	/// </summary>
	public RectTransform[] playerslots;
	/// <summary>
	/// These per-animal arrays are indexed by animal index 0 to 5, matching the six buttons bound
	/// in Start; CheckBets walks animalBets and indexes objBets, so objBets needs at least as many
	/// entries.
	/// </summary>
	public RectTransform[] coinSpawnPoints;
	public RectTransform[] objBets;
	public UI_Button[] btnAnimals;
	public UI_Button[] btnDecreaseBets;
	public FontSelector[] txtBetAmounts;

	/// <summary>
	/// Credits the local player has staked on each animal; zero means no stake and hides that
	/// animal's marker.
	/// </summary>
	public int[] animalBets;
	/// <summary>
	/// While false, IncreasePlayerBet refuses the bet and shows a toast instead.
	/// </summary>
	public bool bCanBet = false;


	static private AnimalsBetManager s_Instance = null;
	static public AnimalsBetManager instance
	{
		get
		{
			// Lazily finds the scene instance on first access and caches it; if none exists it
			// logs and returns null.
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(AnimalsBetManager)) as AnimalsBetManager;
				if (s_Instance == null)
					Debug.Log("Could not locate an AnimalsBetManager object. \n You have to have exactly one AnimalsBetManager in the scene.");
			}

			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		// Cleared on quit so a later access searches the scene again.
		s_Instance = null;
	}

	/// <summary>
	/// Chips spawned by CreateChips; emptied by ResetChips or MoveChipsToDealer.
	/// </summary>
	private List<ChipMoney> chipsList = new List<ChipMoney>();
	// Use this for initialization
	void Start ()
	{
		// Handler names are passed as strings, so they must match the method names below exactly.
		btnAnimals[0].AddEventListener(this.gameObject, "onAnimal001", "onSelectionChanged");
		btnAnimals[1].AddEventListener(this.gameObject, "onAnimal002", "onSelectionChanged");
		btnAnimals[2].AddEventListener(this.gameObject, "onAnimal003", "onSelectionChanged");
		btnAnimals[3].AddEventListener(this.gameObject, "onAnimal004", "onSelectionChanged");
		btnAnimals[4].AddEventListener(this.gameObject, "onAnimal005", "onSelectionChanged");
		btnAnimals[5].AddEventListener(this.gameObject, "onAnimal006", "onSelectionChanged");

		btnDecreaseBets[0].AddEventListener(this.gameObject, "oDecreaseBets001", "onSelectionChanged");
		btnDecreaseBets[1].AddEventListener(this.gameObject, "oDecreaseBets002", "onSelectionChanged");
		btnDecreaseBets[2].AddEventListener(this.gameObject, "oDecreaseBets003", "onSelectionChanged");
		btnDecreaseBets[3].AddEventListener(this.gameObject, "oDecreaseBets004", "onSelectionChanged");
		btnDecreaseBets[4].AddEventListener(this.gameObject, "oDecreaseBets005", "onSelectionChanged");
		btnDecreaseBets[5].AddEventListener(this.gameObject, "oDecreaseBets006", "onSelectionChanged");
	}

	public IEnumerator CreateChips(int randomSeed, int slotIndex, int animalIndex, int amount)
	{
		// Reseeds Unity's global generator, so a given seed always produces the same sequence of
		// scatter offsets.
		UnityEngine.Random.InitState(randomSeed);

		int mySlotIndex = PhotonUtility.GetPlayerProperties<int>(PhotonNetwork.player, PhotonEnums.Player.SlotIndex);
		// Integer division drops the remainder: 250 with a minimum bet of 100 gives 2 chips, and
		// any amount below the minimum gives none.
		int count = amount / (int) GlobalVariables.MinBetAmount;
		Vector3 playerPos = playerslots[slotIndex].anchoredPosition3D;
		if (mySlotIndex == slotIndex)
		{
			playerPos = myPlayerSlot.anchoredPosition3D;
		}

		for (int i=0; i<count; i++)
		{
			Vector3 chipPos = coinSpawnPoints[animalIndex].anchoredPosition3D;
			Debug.Log(chipPos);
			// The int overload of Random.Range excludes its maximum, so the y offset is -30 to 29
			// and the x offset -50 to 49.
			chipPos.y += UnityEngine.Random.Range(-30, 30);
			chipPos.x += UnityEngine.Random.Range(-50, 50);

			ChipMoney chip = SpawnManager.instance.SpawnChipMoney(playerPos);
			// Parenting with worldPositionStays false and then setting anchoredPosition3D puts the
			// chip at the seat in parentText's space before MoveChip sends it to the animal's
			// spot.
			chip.transform.SetParent( parentText , false );
			chip.transform.localPosition = playerPos;
			chip.transform.localScale = new Vector3(1f, 1f, 1f);
			chip.rectTransform.anchoredPosition3D = playerPos;
			chip.Assign();
			chip.MoveChip(chipPos, false);
			chipsList.Add(chip);

			// Chips appear 0.2 s apart, so a bet of three chips takes about 0.6 s to finish.
			yield return new WaitForSeconds(0.2f);
		}
	}

	public IEnumerator DestroyChips(int randomSeed, int slotIndex, int animalIndex, int amount)
	{
		yield return new WaitForSeconds(0.2f);
	}

	public void ResetChips()
	{
		foreach (ChipMoney chip in chipsList)
		{
			// Unity's bool conversion skips chips whose objects have already been destroyed.
			if (chip)
			{
				chip.DeSpawn();
			}
		}
		chipsList.Clear();
	}

	public IEnumerator MoveChipsToDealer()
	{
		foreach (ChipMoney chip in chipsList)
		{
			if (chip)
			{
				// Every tracked chip flies to the dealer; the list is cleared only after the short
				// wait.
				chip.DestroyChip(dealerSlot.anchoredPosition3D);
			}
		}
		yield return new WaitForSeconds(0.05f);

		chipsList.Clear();
	}

	public IEnumerator SendChipsToPlayer(int playerSlotIndex, int amount)
	{
		int slotIndex = PhotonUtility.GetPlayerProperties<int>(PhotonNetwork.player, PhotonEnums.Player.SlotIndex);
		Vector3 playerPos = playerslots[playerSlotIndex].anchoredPosition3D;
		if (playerSlotIndex == slotIndex)
		{
			playerPos = myPlayerSlot.anchoredPosition3D;
		}
		// Floating amount text at the receiving seat, despawned after 1.3 s.
		DamageText damageText = SpawnManager.instance.SpawnDamageText(playerPos);
		damageText.transform.SetParent(parentText);
		damageText.transform.localScale = new Vector3(1f, 1f, 1f);
		damageText.transform.localPosition = Vector3.zero;
		damageText.myRectTransform.anchoredPosition3D = playerPos;
		damageText.Intialise(amount);
		StartCoroutine(damageText.DeSpawn(1.3f));

		// Same chip count rule as CreateChips; these chips start at the dealer and go straight to
		// the player through DestroyChip, so they are never added to chipsList.
		int chipsCount = amount / (int) GlobalVariables.MinBetAmount;

		SoundManager.instance.PlaySFX(SFXType.SFX_ChipsPouring, Vector3.zero, 1);

		for (int i=0; i<chipsCount; i++)
		{
			ChipMoney chip = SpawnManager.instance.SpawnChipMoney(dealerSlot.anchoredPosition3D);
			chip.transform.SetParent( parentText , false );
			chip.transform.localPosition = dealerSlot.anchoredPosition3D;
			chip.transform.localScale = new Vector3(1f, 1f, 1f);
			chip.rectTransform.anchoredPosition3D = dealerSlot.anchoredPosition3D;
			chip.Assign();
			chip.DestroyChip(playerPos);

			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Each dice score is used as an animal index into animalBets. Repeated faces count again: two
	/// dice on animal 2 with 100 staked there return 200. All bets are then zeroed, and CheckBets
	/// runs two seconds later to shrink the markers.
	/// </summary>
	public int CalculateWinningAndResetBets(int[] diceScores)
	{
		int totalBet = 0;
		for (int i=0; i<diceScores.Length; i++)
		{
			int animalIndex = diceScores[i];
			if (animalBets[animalIndex] > 0)
			{
				totalBet += animalBets[animalIndex];
			}
		}

		for (int i=0; i<animalBets.Length; i++)
		{
			animalBets[i] = 0;
		}
		Invoke("CheckBets", 2f);
		return totalBet;
	}

	void onAnimal001()
	{
		IncreasePlayerBet(0, (int)GlobalVariables.MinBetAmount);
	}

	void onAnimal002()
	{
		IncreasePlayerBet(1, (int)GlobalVariables.MinBetAmount);
	}

	void onAnimal003()
	{
		IncreasePlayerBet(2, (int)GlobalVariables.MinBetAmount);
	}

	void onAnimal004()
	{
		IncreasePlayerBet(3, (int)GlobalVariables.MinBetAmount);
	}

	void onAnimal005()
	{
		IncreasePlayerBet(4, (int)GlobalVariables.MinBetAmount);
	}

	void onAnimal006()
	{
		IncreasePlayerBet(5, (int)GlobalVariables.MinBetAmount);
	}

	void oDecreaseBets001()
	{
		DecreasePlayerBet(0, (int)GlobalVariables.MinBetAmount);
	}

	void oDecreaseBets002()
	{
		DecreasePlayerBet(1, (int)GlobalVariables.MinBetAmount);
	}

	void oDecreaseBets003()
	{
		DecreasePlayerBet(2, (int)GlobalVariables.MinBetAmount);
	}

	void oDecreaseBets004()
	{
		DecreasePlayerBet(3, (int)GlobalVariables.MinBetAmount);
	}

	void oDecreaseBets005()
	{
		DecreasePlayerBet(4, (int)GlobalVariables.MinBetAmount);
	}

	void oDecreaseBets006()
	{
		DecreasePlayerBet(5, (int)GlobalVariables.MinBetAmount);
	}

	/// <summary>
	/// The order is gate, credit check, deduction, recorded stake, label, markers, then network;
	/// the credit check comes before AddCredits so a bet larger than the balance is rejected.
	/// </summary>
	void IncreasePlayerBet(int animalIndex, int amount)
	{
		if (!bCanBet)
		{
			SoundManager.instance.PlaySFX(SFXType.SFX_Message, Vector3.zero, 1);
			ToastBox.instance.Show("ID_BetNotAllowedYet", true);
			return;
		}

		if (PlayerUtility.GetPlayerCreditsLeft() < amount)
		{			
			ToastBox.instance.Show("ID_NotEnoughCredits", true);
			return;
		}

		SoundManager.instance.PlaySFX(SFXType.SFX_ChipsPouring, Vector3.zero, 1);

		// The reason string joins the index, so animal 3 is logged as "animal_bet_03".
		PlayerUtility.AddCredits(-amount, "animal_bet_0" + animalIndex, GlobalVariables.gameType.ToString(), null);
		animalBets[animalIndex] += amount;

		txtBetAmounts[animalIndex].SetText(MyUtility.toShortCurrency(animalBets[animalIndex], true), true, ELanguage.None, false);
		CheckBets();

		int slotIndex = PhotonUtility.GetPlayerProperties<int>(PhotonNetwork.player, PhotonEnums.Player.SlotIndex);
		PhotonNetworkManager.instance.CreateChips(slotIndex, animalIndex, amount);
	}

	void DecreasePlayerBet(int animalIndex, int amount)
	{
	}

	void CheckBets()
	{
		int index = 0;
		foreach (int amount in animalBets)
		{
			if (amount > 0)
			{
				// A marker grows to full scale once its animal has a stake and shrinks to zero
				// otherwise, both over 0.5 s with OutQuart.
				objBets[index].DOScale(1f, 0.5f).SetEase(Ease.OutQuart);
			}
			else
			{
				objBets[index].DOScale(0f, 0.5f).SetEase(Ease.OutQuart);
			}
			index++;
		}
	}

	/// <summary>
	/// Returns true when animalBets[animalIndex] is positive.
	/// </summary>
	public bool IsContainsInBet(int animalIndex)
	{
		for (int i=0; i<animalBets.Length; i++)
		{
			if (animalBets[animalIndex] > 0)
			{
				return true;
			}
		}			
		return false;
	}
}
