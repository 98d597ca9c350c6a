/*
 * Lists the player's claimed gifts. Show starts the busy indicator and requests gifts from offset
 * 0 with a count of 20, with callbackGifts as the handler. On a 200 reply, the rows from earlier
 * are despawned and one ClaimedGiftItem is spawned under spawnPoint for each entry. A non-200
 * reply shows the raw reply text, and a failed request shows a connection error box.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;

public class Box_ScratchCards : HUDBox {
	#region Singleton
	private static Box_ScratchCards s_Instance = null;
	public static Box_ScratchCards instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_ScratchCards ) ) as Box_ScratchCards;
				
				// Object not found.
				if( s_Instance == null )
				{
					Debug.Log( "Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
				}
			}
			
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	#endregion

	public RectTransform spawnPoint;

	/// <summary>
	/// Holds the rows currently spawned so that the next successful reply can despawn them.
	/// </summary>
	ArrayList itemList = new ArrayList();

	protected override void Started()
	{
		base.Started();
	}

	protected override void onBack()
	{
		base.onBack();
		// Going back reopens the more-profile box.
		Box_MoreProfile.instance.Show();
	}

	public override void Show()
	{
		base.Show();

		BusyIndicatorBox.instance.ShowWithoutBackground();
		PR_Gift.GetPlayerGifts(0, 20, callbackGifts);
	}

	#region WWW Callbacks
	int callbackGifts(WWW www)
	{
		BusyIndicatorBox.instance.Hide();

		if( string.IsNullOrEmpty(www.error) )
		{
			int returnedCode = -1;
			JArray data = PR_Resource.LoadJDataArray(www.text, out returnedCode);
			if(returnedCode == 200)
			{
				// Old rows are removed only once a new 200 reply arrives, so a failed load leaves
				// the previous list showing.
				foreach(ClaimedGiftItem item in itemList)
					item.DeSpawn();
				itemList.Clear();

				foreach(JObject json in data)
				{
					// Each entry's gift data is read from its "gift" field.
					PR_Gift gift = new PR_Gift(PR_Utility.ParseHashtable(json, "gift"));

					ClaimedGiftItem item = SpawnManager.instance.SpawnClaimedGiftItem();
					// The row is parented with worldPositionStays false, then its scale and
					// position are reset so that it sits at the layout origin.
					item.transform.SetParent(spawnPoint, false);
					item.transform.localScale = new Vector3(1,1,1);
					item.transform.localPosition = new Vector3(0,0,0);
					item.Initialise(gift);

					itemList.Add( item );
				}
			}
			else
			{
				// something is not right?
				UI_MessageBox.instance.Show(gameObject, 
				                            "Error", 
				                            www.text, 
				                            MessageBoxType.OK,
				                            -1,
				                            false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show(gameObject, 
			                            "ID_Error", 
			                            "ID_ConnectionError", 
			                            MessageBoxType.OK,
			                            1,
			                            true);
		}
		
		return 0;
	}
	#endregion
	
}
