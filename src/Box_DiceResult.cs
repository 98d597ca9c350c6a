/*
 * Displays the outcome of a dice round: each die's face, glows for faces the bet manager reports
 * as bet on, the payout or a loss message, and light rays for the animals that were bet on. After
 * four seconds the box hides itself, and 1.5 seconds later it sends the payout as chips to the
 * local player's seat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_DiceResult : HUDBox
{
	public GameObject[]	objGlowSprites;
	public	GameObject[]		lightRayFinals;
	public	GameObject[]		lightRayAnimals;
	public	Sprite[]	diceSprites;
	public	Image[]		imgDices;
	public	FontSelector	txtStatus;

	private static 	Box_DiceResult		s_Instance	= null;

	public static Box_DiceResult instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_DiceResult) ) as Box_DiceResult;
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

	/// <summary>
	/// Each diceScores value indexes diceSprites and lightRayAnimals, so it must be a valid animal
	/// index; imgDices, objGlowSprites and lightRayFinals need at least one entry per die.
	/// </summary>
	public void Show(int[] diceScores, int[] animalsBet, int winnings)
	{
		int index = 0;
		foreach(GameObject obj in objGlowSprites)		
			obj.SetActive (false);
		foreach (int diceScore in diceScores) {
			imgDices [index].sprite = diceSprites [diceScore];
			if (AnimalsBetManager.instance.IsContainsInBet (diceScore)) {
				objGlowSprites [index].SetActive (true);
			}
			index++;
		}	
		if (winnings > 0) {
			// Winnings are doubled and then the commission share is taken off: with a rate of 0.1,
			// 100 becomes 200 and then 180.
			winnings *= 2;
			float commision = winnings * GlobalVariables.commision;
			winnings -= (int)commision;
			txtStatus.SetText ("+" + winnings);
			// The credit is recorded with the game type and the room name.
			PlayerUtility.AddCredits (winnings, GlobalVariables.gameType.ToString (), PhotonNetwork.room.Name);
			SoundManager.instance.PlaySFX (SFXType.SFX_Won, Vector3.zero, 1f);
		} else {
			txtStatus.SetText ("ID_YouLost", true);
			SoundManager.instance.PlaySFX (SFXType.SFX_Lost, Vector3.zero, 1f);
		}

		foreach (GameObject lightRayFinal in lightRayFinals) {
			lightRayFinal.SetActive (false);
		}
		
		foreach (GameObject lightAnimal in lightRayAnimals) {
			lightAnimal.SetActive (false);
		}

		// The rays use the animalsBet argument, while the glows above use AnimalsBetManager.
		for (int i = 0; i < diceScores.Length; i++) {
			if (IsContainsInBet (diceScores[i], animalsBet)) {
				lightRayFinals [i].SetActive (true);
				lightRayAnimals [diceScores [i]].SetActive (true);
			}
		}
		StartCoroutine (ShowChipsAnimations (winnings));
		base.Show ();
	}

	public override void Hide(){
		base.Hide ();
		foreach (GameObject lightRayFinal in lightRayFinals) {
			lightRayFinal.SetActive (false);
		}
		
		foreach (GameObject lightAnimal in lightRayAnimals) {
			lightAnimal.SetActive (false);
		}
	}

	public bool IsContainsInBet(int animalIndex, int[] animalBets)
	{
		for (int i = 0; i < animalBets.Length; i++) {
			// The result depends only on animalBets[animalIndex] being above zero; an empty array
			// returns false.
			if (animalBets [animalIndex] > 0) {
				return true;
			}
		}
		return false;
	}

	IEnumerator ShowChipsAnimations(int winnings)
	{
		yield return new WaitForSeconds (4);
		Hide ();
		yield return new WaitForSeconds (1.5f);
		// On a loss, winnings is the unchanged input, which is not positive, and it is sent as it
		// is.
		int slotIndex = PhotonUtility.GetPlayerProperties<int> (PhotonNetwork.player, PhotonEnums.Player.SlotIndex);
		PhotonNetworkManager.instance.SendChipsToPlayer (slotIndex, winnings);
	}
}
