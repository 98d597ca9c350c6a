/*
 * Lists reward items in one of two tabs, all rewards or the player's own. It fills a container
 * from JSON arrays cached in GlobalVariables or, when the cache is empty, from a server request.
 * Show always opens the all-rewards tab. Each request callback hides the busy indicator and stores
 * a 200 response in its cache. It rebuilds the list only if its tab is still selected, so a late
 * reply for the other tab fills the cache without replacing what is shown.
 */
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


public class Box_Rewards : HUDBox 
{
	private static Box_Rewards s_Instance = null;
	
	public static Box_Rewards instance{
		get{
			if(s_Instance == null){
				s_Instance =  FindObjectOfType(typeof(Box_Rewards)) as Box_Rewards;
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
	public  Transform 		parentItems;
	public UI_ToggleButton toggleAll;
	public UI_ToggleButton toggleMyRewards;
	/// <summary>
	/// True while the my-rewards tab is selected; LoadFromCache and both callbacks read it.
	/// </summary>
	bool 					bMyRewards = false;

	List<RewardItem> itemsList = new List<RewardItem>();
	#endregion

	#region ManagedUpdate
	// for initialization
	protected override void Started()
	{
		base.Started();
		
		toggleAll.AddEventListener(this.gameObject, "onToggleAll");
		toggleMyRewards.AddEventListener(this.gameObject, "onToggleMyRewards");
	}

	#endregion


	#region CallBacks
	protected override void onBack()
	{
		base.onBack();
		Box_ExploreChests.instance.Show();
	}
	public override void Show()
	{
		base.Show();
		onToggleAll();
	}

	private void onToggleAll()
	{
		bMyRewards = false;
		// A non-empty cache skips the request, while an empty one, including a stored reply with
		// no items, requests again every time.
		if(GlobalVariables.dataArrayRewards.Count > 0)
		{
			LoadFromCache(GlobalVariables.dataArrayRewards);
		}
		else
		{
			BusyIndicatorBox.instance.ShowWithoutBackground();
			PR_Reward.GetRewards("index", 1,0, 20, callbackItems);
		}
	}
	private void onToggleMyRewards()
	{
		bMyRewards = true;
		if((GlobalVariables.dataArrayMyRewards.Count > 0)  )
		{
			LoadFromCache(GlobalVariables.dataArrayMyRewards);
		}
		else
		{
			BusyIndicatorBox.instance.ShowWithoutBackground();
			PR_Reward.GetMyRewards("index", 1,0, 20, callbackMyItems);
		}
	}
	protected virtual int callbackItems(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error)) 
		{
			int code = -1;
			// LoadJDataArray sets code from the reply, and any code other than 200 shows the raw
			// reply text as the error.
			JArray arr = PR_Resource.LoadJDataArray(www.text, out code);

			if(code == 200)
			{
				if(!bMyRewards)
					LoadFromCache(arr);
				GlobalVariables.dataArrayRewards = arr; 
			}
			else
			{
				UI_MessageBox.instance.Show(this.gameObject, "Error", www.text);
			}
		} 
		else 
		{
			if(!PR_Config.bReleaseVersion)
				Debug.Log(www.error);
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(this.gameObject, "Error", www.error);
		}
		return 0;
	}
	protected virtual int callbackMyItems(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error)) 
		{
			int code = -1;
			JArray arr = PR_Resource.LoadJDataArray(www.text, out code);
			
			if(code == 200)
			{
				if(bMyRewards)
					LoadFromCache(arr);
				GlobalVariables.dataArrayMyRewards = arr; 
			}
			else
			{
				UI_MessageBox.instance.Show(this.gameObject, "Error", www.text);
			}
		} 
		else 
		{
			if(!PR_Config.bReleaseVersion)
				Debug.Log(www.error);
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(this.gameObject, "Error", www.error);
		}
		return 0;
	}


	#endregion

	/// <summary>
	/// Despawns the current items before spawning new ones, so repeated calls replace the list
	/// instead of adding to it.
	/// </summary>
	private void LoadFromCache(JArray dataList)
	{
		foreach(RewardItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear();
		
		foreach(JObject source in dataList)
		{
			PR_Reward data = new PR_Reward(source);
			
			// My-rewards entries wrap the reward in a "reward" field, so the first parse is
			// replaced by a parse of that sub-object.
			if(bMyRewards)
				data = new PR_Reward( PR_Utility.ParseHashtable( source, "reward"));
			
			RewardItem item = SpawnManager.instance.SpawnRewardItem();
			item.Initialise(data);
			item.transform.SetParent(parentItems, false);
			// Reset after reparenting so each pooled item sits at the layout origin with unit
			// scale.
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = new Vector3(1, 1, 1);
			itemsList.Add(item);
		}  
	}
}
