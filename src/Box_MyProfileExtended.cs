using UnityEngine;
using Newtonsoft.Json.Linq;
using AldaRex;

/// <summary>
/// My profile with the chosen badge: Box_MyProfile plus the badge image, which the things boxes
/// update when a badge is put to use.
/// </summary>
public class Box_MyProfileExtended : Box_MyProfile
{
	static Box_MyProfileExtended s_Instance = null;

	public static new Box_MyProfileExtended instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_MyProfileExtended)) as Box_MyProfileExtended;
				if (s_Instance == null)
					Debug.Log("Could not locate an Box_MyProfileExtended object. \n You have to have exactly one Box_MyProfileExtended in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	/// <summary>
	/// The badge slots, each holding the player's badge of its index, or empty; the placed badges' ids
	/// are kept in GlobalVariables.mySellableItemIDs.
	/// </summary>
	public MySortableItem[] badgeSlots;

	protected override void InitialiseData()
	{
		base.InitialiseData();
		UpdateBadge(PR_Utility.ParseString(GlobalVariables.Player.key_value_data, "badge_url", false));
		PR_MySellableItem.GetItems("badge", "index", 1, 0, badgeSlots.Length, callbackBadges);
	}

	int callbackBadges(WWW www)
	{
		int code = -1;
		JArray badges = PR_Resource.LoadJDataArray(www.text, out code);
		for (int i = 0; i < badgeSlots.Length; i++)
		{
			badgeSlots[i].ResetItem(i);
		}
		GlobalVariables.mySellableItemIDs.Clear();
		foreach (JObject data in badges)
		{
			PR_MySellableItem badge = new PR_MySellableItem(data);
			badgeSlots[badge.index].Initialise(badge.index, gameObject, badge);
			GlobalVariables.mySellableItemIDs.Add(badge.sellable_item_id);
		}
		return 0;
	}

	/// <summary>
	/// A badge was removed from its slot (Box_MoreMySellableItem): the slots are filled again.
	/// </summary>
	void OnSellableItemDeleted()
	{
		BusyIndicatorBox.instance.Hide();
		InitialiseData();
	}

	/// <summary>
	/// Shows the badge at badgeUrl, or the default sprite when there is none.
	/// </summary>
	public void UpdateBadge(string badgeUrl)
	{
		imgBadge.AssignDefault(defaultSprite);
		if (!string.IsNullOrEmpty(badgeUrl))
		{
			imgBadge.LoadImage(badgeUrl, false);
		}
	}
}
