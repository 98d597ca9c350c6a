/*
 * Spawns chip sprites into a shared pot at transformFinalPlace, removes them again, and shows
 * floating money text at a seat. CreateChips turns a value into a number of 1000-value chips
 * through GetChipCounts, spawns each chip at the origin and tweens it to a random spot near the
 * pot. RemoveChips chooses chips from the tracked lists, and RemoveChipBehaviour moves them to a
 * seat or destroys them in groups of four. When a position equals the local avatar's cached
 * position, the local avatar box's chip spawn point is used in its place.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;


public class ChipsManager : MonoBehaviour
{
	public RectTransform[] coinPoints;
	public RectTransform transformFinalPlace;
	public Transform parentItem;

	/// <summary>
	/// chipsList holds every chip spawned by CreateChip; chipsListPoint01 holds only those created
	/// with value 1000, in spawn order, and partial removals take from its front.
	/// </summary>
	List<Chip> chipsList = new List<Chip>();
	List<Chip> chipsListPoint01 = new List<Chip>();
	List<Chip> chipsListPoint02 = new List<Chip>();
	List<Chip> chipsListPoint03 = new List<Chip>();
	List<Chip> chipsListPoint04 = new List<Chip>();
	List<Chip> chipsListPoint05 = new List<Chip>();
	List<Chip> chipsListPoint06 = new List<Chip>();
	/// <summary>
	/// Zero means not yet fetched; compared against incoming positions to detect the local avatar.
	/// </summary>
	Vector3 myPosition = Vector3.zero;

	static private ChipsManager s_Instance = null;
	static public ChipsManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(ChipsManager)) as ChipsManager;
				if (s_Instance == null)
					Debug.Log("Could not locate an ChipsManager object. \n You have to have exactly one ChipsManager in the scene.");
			}

			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	// Use this for initialization
	public void AssignMyAvaterPosition()
	{
		myPosition = AvaterManager.instance.GetMyAvaterPosition();
	}

	public void CreateChips(Vector3 origPos, int randomSeed, int origValue)
	{
		if (myPosition == Vector3.zero)
		{
			myPosition = AvaterManager.instance.GetMyAvaterPosition();
		}

		if (myPosition == origPos)
		{
			origPos = Box_MyAvater.instance.chipSpawnPoint.anchoredPosition3D;
		}

		// CreateMoneyText reseeds with this same seed whenever the value is nonzero, so the chip
		// scatter draws continue from that reseed.
		UnityEngine.Random.InitState(randomSeed);

		int numChips1000 = 0;
		int numChips5000 = 0;
		int numChips10000 = 0;

		if (!GlobalVariables.bIsCoins)
		{
			// Outside coin mode the value is scaled by 20 first: 150 becomes 3000, which yields
			// three 1000 chips and money text of -3000.
			origValue = origValue * 20;
		}

		// With bCheckChips false the count is not capped by the chips already on the table.
		GetChipCounts(origValue, out numChips1000, out numChips5000, out numChips10000, false);
		CreateMoneyText(origPos, randomSeed, -origValue);

		for (int i=0; i<numChips10000; i++)
		{
			CreateChip(origPos, 10000, randomSeed);
		}

		for (int i=0; i<numChips5000; i++)
		{
			CreateChip(origPos, 5000, randomSeed);
		}

		for (int i=0; i<numChips1000; i++)
		{
			CreateChip(origPos, 1000, randomSeed);
		}

		SoundManager.instance.PlaySFX(SFXType.SFX_ChipsPouring, Vector3.zero, 1);
	}

	public void CreateMoneyText(Vector3 pos, int randomSeed, int val)
	{
		// A zero value shows no text.
		if (val == 0)
		{
			return;
		}

		UnityEngine.Random.InitState(randomSeed);
		// The int overload of Random.Range gives a y lift of 20 to 29 and an x shift of -50 to 49.
		pos.y = pos.y + UnityEngine.Random.Range(20, 30);
		pos.x = pos.x + UnityEngine.Random.Range(-50, 50);

		DamageText damageText = SpawnManager.instance.SpawnDamageText(pos);
		damageText.transform.SetParent(parentItem);
		damageText.transform.localScale = new Vector3(1f, 1f, 1f);
		damageText.transform.localPosition = Vector3.zero;

		damageText.myRectTransform.anchoredPosition3D = pos;
		damageText.Intialise(val);
		StartCoroutine(damageText.DeSpawn(1.3f));
	}

	public void CreateGift(Vector3 startPos, Vector3 finalPos, string giftInfo)
	{
		IngameGiftItem giftItem = SpawnManager.instance.SpawnIngameGiftItem(startPos);
		giftItem.transform.SetParent(parentItem);
		// The gift starts at zero scale, at startPos in parentItem's space.
		giftItem.transform.localScale = new Vector3(0f, 0f, 0f);
		giftItem.transform.localPosition = Vector3.zero;

		giftItem.myRectTransform.anchoredPosition3D = startPos;
		giftItem.Intialise(giftInfo, finalPos);
	}

	void CreateChip(Vector3 origPos, int origValue, int randomSeed)
	{
		Chip chip = SpawnManager.instance.SpawnChip(origPos);
		chipsList.Add(chip);

		if (origValue == 1000)
		{
			chip.Initialise(ChipType.Hundred);
			chipsListPoint01.Add(chip);
		}

		chip.transform.SetParent(parentItem, false);
		chip.transform.localPosition = new Vector3(0f, 0f, 0f);
		chip.transform.localScale = new Vector3(1f, 1f, 1f);
		chip.rectTransform.anchoredPosition3D = origPos;
		Vector3 newPos = transformFinalPlace.anchoredPosition3D;
		// Each chip lands at a random offset from the pot, x -90 to 89 and y -100 to 99, tweened
		// over 0.5 s.
		newPos.x += UnityEngine.Random.Range(-90, 90);
		newPos.y += UnityEngine.Random.Range(-100, 100);
		chip.rectTransform.DOAnchorPos3D(newPos, 0.5f).SetEase(Ease.OutQuart);
	}

	/// <summary>
	/// A chipValue of -1 removes every tracked chip and shows their summed chipValue; any other
	/// value shows that value and removes up to value/1000 of the 1000 chips.
	/// </summary>
	public void RemoveChips(Vector3 newPos, int chipValue, bool bFinished)
	{
		if (myPosition == Vector3.zero)
		{
			myPosition = AvaterManager.instance.GetMyAvaterPosition();
		}

		if (myPosition == newPos)
		{
			newPos = Box_MyAvater.instance.chipSpawnPoint.anchoredPosition3D;
		}

		if (chipValue != -1)
		{
			// The text is placed with a fresh seed from 10 to 99, so its offset is not tied to the
			// chips' seed.
			CreateMoneyText(newPos, UnityEngine.Random.Range(10, 100), chipValue);
		}
		else
		{
			if (chipsList.Count > 0)
			{
				int total = 0;
				foreach (Chip chip in chipsList) {
					total += chip.chipValue;
				}
				CreateMoneyText(newPos, UnityEngine.Random.Range(10, 100), total);
			}
		}

		List<Chip> chipsRemoveList = new List<Chip>();

		if (chipValue == -1)
		{
			foreach (Chip chip in chipsList) {
    			chipsRemoveList.Add(chip);
			}
			// Only chipsListPoint01 is cleared here; RemoveChipBehaviour takes the chips out of
			// chipsList.
			chipsListPoint01.Clear();
		}
		else
		{
			int numChip1000 = 0;
			int numChip5000 = 0;
			int numChip10000 = 0;
			if (!GlobalVariables.bIsCoins)
			{
				// The text above used the unscaled value; only the chip count is scaled, so 150
				// shows 150 but removes up to three chips.
				chipValue = chipValue * 20;
			}

			GetChipCounts(chipValue, out numChip1000, out numChip5000, out numChip10000, true);

			for (int i=0; i<numChip1000; i++)
			{
				chipsRemoveList.Add(chipsListPoint01[i]);
			}
			// GetChipCounts caps the count at the list size, so this range never runs past the
			// end.
			chipsListPoint01.RemoveRange(0, numChip1000);
		}

		StartCoroutine(RemoveChipBehaviour(chipsRemoveList, newPos, bFinished));
	}
	/// <summary>
	/// The offsets accumulate on newPos, so each chip lands a little further from the target than
	/// the one before.
	/// </summary>
	IEnumerator RemoveChipBehaviour(List<Chip> chipsRemoveList, Vector3 newPos, bool bFinished)
	{
		foreach (Chip chip in chipsRemoveList)
		{
			chipsList.Remove(chip);
		}

		int index = 0;
		foreach (Chip chip in chipsRemoveList)
		{
			newPos.x += UnityEngine.Random.Range(-20, 20);
			newPos.y += UnityEngine.Random.Range(-10, 10);

			if (bFinished)
			{
				chip.DestroyChip();
			}
			else
			{	
				chip.MoveChip(newPos);
			}
			chipsList.Remove(chip);
			index ++;
			// The coroutine pauses 0.03 s after every fourth chip, so ten chips pause twice.
			if (index > 3)
			{
				index = 0;
				yield return new WaitForSeconds(0.03f);
			}
		}
	}

	/// <summary>
	/// Only the 1000 count is computed, and the 5000 and 10000 outputs stay zero. A remainder below
	/// 1000 is dropped, so 2500 gives 2. With bCheckChips set, the count is capped at the chips in
	/// chipsListPoint01, and an empty list gives 0.
	/// </summary>
	void GetChipCounts(int chipValue, out int numChips1000, out int numChips5000, out int numChips10000, bool bCheckChips)
	{
		int val = chipValue;
		numChips10000 = 0;
		numChips5000 = 0;
		numChips1000 = 0;

		if (bCheckChips)
		{
			if (chipsListPoint01.Count > 0)
			{
				if (val >= 1000)
				{
					numChips1000 = val / 1000;
					if (numChips1000 > chipsListPoint01.Count)
					{
						numChips1000 = chipsListPoint01.Count;
					}

					val = val - (1000 * numChips1000);
				}
			}
		}
		else
		{
			if (val >= 1000)
			{
				numChips1000 = val / 1000;
				val = val - (1000 * numChips1000);
			}
		}
	}
}
