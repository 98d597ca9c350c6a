/*
 * Lists the player's transfer notifications, switching between sent and received kinds through two
 * toggles. Each toggle asks the server for up to 30 notifications and rebuilds the list from the
 * reply. Items come from SpawnManager and are tracked in itemsList; every rebuild and a successful
 * mark-all reply despawn them all and clear the list. Clearing asks for confirmation through a
 * message box whose OK returns code 5. Back returns to the profile menu chosen by lastMenu and
 * refreshes the notifications count.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRex;

public class Box_MyTransfers : HUDBox
{     
	public UI_ToggleButton toggleSent;
	public UI_ToggleButton toggleReceived;
	public UI_Button btnClearNotifications;
    public Transform parentItems; 
	       
    private bool bSent = false;
	private List<MyTransferItem> itemsList = new List<MyTransferItem>();
	
	private static Box_MyTransfers s_Instance = null;
    public static Box_MyTransfers instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_MyTransfers)) as Box_MyTransfers;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }
    
    protected override void Started()
    {
        base.Started();

		toggleSent.AddEventListener(gameObject, "onSent");
		toggleReceived.AddEventListener(gameObject, "onReceived");
		btnClearNotifications.AddEventListener(gameObject, "onClearNotifications");
    }

	/// <summary>
	/// Matches items by my_id and removes the match only after the loop, because removing from
	/// itemsList inside the foreach would throw.
	/// </summary>
	private void NotificationDeleted(PR_Notification notification)
	{
		MyTransferItem transferItem = null;
		foreach(MyTransferItem item in itemsList)
		{
			if(item.notification.my_id == notification.my_id)
			{
				transferItem = item;	
				item.DeSpawn();
			}
		}
		
		if(transferItem != null)
		{
			itemsList.Remove(transferItem);	
		}
	}
	
	protected override void onBack()
    {
        base.onBack();
        if (GlobalVariables.lastMenu == MenuType.MyProfileMenu)
        {
            Box_MyProfileExtended.instance.Show();
        }
        else
        {
            Box_MoreProfile.instance.Show();
        }

        Box_NotificationsCount.instance.CheckNotifications();
    }
    
	public override void Show ()
	{
		base.Show ();
		// The received toggle is switched on to match the list that onReceived loads, so each
		// opening starts on received transfers.
		toggleReceived.ToggleOnOff(true);
		onReceived();
	} 
	
	/// <summary>
	/// Despawns the previous items before adding new ones. Each new item is parented without
	/// keeping its world position, then reset to zero local position and unit scale.
	/// </summary>
	private void InitialiseItems(Newtonsoft.Json.Linq.JArray dataList)
    {
		foreach(MyTransferItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear();
        
        foreach (Newtonsoft.Json.Linq.JObject item in dataList)
        {
			PR_Notification notification = new PR_Notification(item);
            MyTransferItem transferItem = SpawnManager.instance.SpawnMyTransferItem();
			transferItem.Initialise(notification);
			
            transferItem.transform.SetParent(parentItems, false);
            transferItem.transform.localPosition = Vector3.zero;
            transferItem.transform.localScale = new Vector3(1,1,1);
            
			itemsList.Add(transferItem);
        }
    }
	
	private void onSent()
	{
		bSent = true;
		// At most 30 notifications are requested here. The received list also includes private
		// messages and key transfers.
		PR_Notification.GetNotifications("gift_credits_sent,gift_gems_sent", "updated_at", -1, 0, 30, callbackItems);
	}
	
	private void onReceived()
	{
		bSent = false;
		PR_Notification.GetNotifications("gift_credits_received,gift_gems_received,private_message,keys_received", "updated_at", -1, 0, 30, callbackItems);
	}
	
	private void onClearNotifications()
	{
		// The 5 passed here comes back in onMessageBoxOKClicked, which tells this confirmation
		// apart from other OK clicks.
		UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_ConfirmClearNotifications", MessageBoxType.OK_CANCEL, 5, true);
	}
	
	void onMessageBoxOKClicked(int returnedCode)
	{
		if (returnedCode == 5)
		{
			PR_Notification.MarkAllAsRead(callbackMarkAll);
		}
	}
	
	protected virtual int callbackItems(WWW www)
    {
		// An error keeps the current items; only a 200 reply replaces them.
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error))
		{
			int returnCode = -1;
            Newtonsoft.Json.Linq.JArray dataList = PR_Resource.LoadJDataArray(www.text, out returnCode);
			if(returnCode == 200)
            {
				InitialiseItems(dataList);
            }
			else
			{
				UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK);
			}
		}
		else
		{
			if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }
			UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK);
		}
		
		return 0;
    }
	
	protected virtual int callbackMarkAll(WWW www)
    {
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error))
		{
			int returnCode = -1;
			Newtonsoft.Json.Linq.JObject data = PR_Resource.LoadJData(www.text, out returnCode);
			if(returnCode == 200)
            {
				// On success the local list is emptied without sending a new request.
				foreach(MyTransferItem item in itemsList)
				{
					item.DeSpawn();
				}
				itemsList.Clear();
            }
			else
			{
				UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK);
			}
		}
		else
		{
			if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }
			UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK);
		}
		
		return 0;
    }
}
