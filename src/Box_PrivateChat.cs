/*
 * Runs a one-to-one chat window. Show fetches the conversation's messages, and the callback
 * replaces the adapter's contents with them sorted by date. Typed text reaches onSubmit when
 * editing ends, carried in curChatMessage, and a bad-word filter level decides whether it is sent,
 * rejected with a warning, or gets the player banned. Stickers arrive through a global Messenger
 * event, subscribed while the script is enabled. Every send creates the message on the server and
 * also appends a local copy to the adapter straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;



public class Box_PrivateChat : HUDBox 
{
	#region 	Singleton: Box_PrivateChat
	
	private static Box_PrivateChat 		s_Instance = null;
	
	public static Box_PrivateChat instance 
	{
		get 
		{ 
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof (Box_PrivateChat)) as Box_PrivateChat;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			
			return s_Instance;
		}
	}

	void OnApplicationQuit() 
	{
		s_Instance = null;
	}
	
	#endregion //class-variables

	public UI_Button		btnSubmit;
	public UI_Button		btnSticker;
	public UI_UnityInputField inputField;
	public FontSelector		txtTitle;
	public Adapter_OSAChat	adapterChat;
	PR_PrivateMessageList	messageInfo;
	PR_Player				player;
	List<string>			player_to_ids	= new List<string>();
	
	EnhancedUI.SmallList<PR_ChatMessage> _data = new EnhancedUI.SmallList<PR_ChatMessage>();

	public ChatItem		chatItem01;
	public ChatItem		chatItem02;
	public ChatItem		chatItem01Sticker;
	public ChatItem		chatItem02Sticker;

	/// <summary>
	/// Set to false after a sticker is sent and back to true ten seconds later by ResetSendSticker.
	/// Show also resets it to true.
	/// </summary>
	protected bool	bCanSendSticker	= true;
	protected string curChatMessage = string.Empty;

	protected override void Started ()
	{
		inputField.AddEventListener(gameObject, "onInputSelected", "onInputSubmit");
		btnSubmit.AddEventListener(gameObject, "onSubmit", "onSelectionChanged");
		btnSticker.AddEventListener(gameObject, "onSticker", "onSelectionChanged");

		// Any end of editing, including losing focus, sends whatever non-empty text is in the
		// field.
		inputField.onEndEdit.AddListener((string text) => {
			LockInput(inputField);
		});
	}
	
	/// <summary>
	/// Builds a conversation descriptor from a player. An empty my_id falls back to user_id, so
	/// my_id "" and user_id "u7" give a conversation id of "u7".
	/// </summary>
	public	void	Show(PR_Player player)
	{	
		PR_PrivateMessageList messageInfo = new PR_PrivateMessageList();
		this.player				= player;
		messageInfo.my_id			= player.my_id;
		if(string.IsNullOrEmpty(player.my_id))
		{
			messageInfo.my_id		= player.user_id;
		}
		messageInfo.name			= player.name;
		messageInfo.player_name_from	= player.player_name_from;
		Show (messageInfo);
	}

	public void Show(PR_PrivateMessageList messageInfo)
	{
		base.Show ();
		
		this.messageInfo		= messageInfo;
		bCanSendSticker			= true;

		_data.Clear ();

		// When the conversation id is the local player's own id, the title uses the sender name in
		// player_name_from; otherwise it uses name.
		if(GlobalVariables.Player.my_id == messageInfo.my_id)
		{
			txtTitle.SetText (messageInfo.player_name_from, true);
		}
		else
		{
			txtTitle.SetText (messageInfo.name, true);
		}

		BusyIndicatorBox.instance.ShowWithoutBackground ();

		// Passes 0 and 30 as the range arguments. The busy indicator shown just above is hidden in
		// callbackItems.
		PR_ChatPrivateMessage.GetMessages (messageInfo.my_id, 0, 30, callbackItems);
	}
	
	private void LockInput( InputField input )
	{
		Debug.Log("Editing ended : " + input.text);
		OnEditFinished();
	}
	
	// Listener
	private void OnEditFinished()
	{
		// The field text is copied into curChatMessage here because onSubmit filters that copy,
		// not the field. The two must be set together.
		if(inputField.text != string.Empty)
		{
			string message = inputField.text;
			curChatMessage = message;
			onSubmit ();
		}
	}

	protected override void onBack ()
	{
		base.onBack ();

		Hide ();
		if (MainMenuManager.instance != null) 
		{
			// Returns to the chat list if that was the last menu; otherwise it rebuilds whatever
			// menu GlobalVariables.lastMenu names.
			if(GlobalVariables.lastMenu == MenuType.ChatListMenu)	Box_ChatList.instance.Show();
			else
				MainMenuManager.instance.CreateBox (GlobalVariables.lastMenu);	
		}
	}

	protected override void OnScriptEnable ()
	{
		base.OnScriptEnable ();
		
		Messenger<StickerItem>.AddListener("StickerSelected", OnStickerSelected);
	}
	
	protected override void OnScriptDisable ()
	{
		base.OnScriptDisable ();
		
		Messenger<StickerItem>.RemoveListener("StickerSelected", OnStickerSelected);
	}

	protected virtual void onSubmit()
	{
		if(inputField.text != string.Empty)
		{
			int errorType = 0;
			string newMessage = WordUtility.ReplaceBadWords(curChatMessage, out errorType);
			// A filter level of 3 or more bans the player and shows a box with code -9, which
			// makes onMessageBoxOKClicked quit the app. Levels 1 and 2 only warn, and 0 sends the
			// filtered text. Both rejected cases record the unfiltered message as a "banned"
			// private chat entry.
			if(errorType >= 3)
			{
				//Ban account here
				PR_Player.BanPlayer("ID_BannedReason_BadWords", null);
				UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_BadWordLevel02", MessageBoxType.OK, -9, true);
				PR_ChatMessage.Create(PR_Profile.Locale, "banned", "private", curChatMessage);
				return;
			}
			else if(errorType >= 1)
			{
				UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_BadWordLevel01", MessageBoxType.OK, -1, true);
				PR_ChatMessage.Create(PR_Profile.Locale, "banned", "private", curChatMessage);
				return;
			}
			onSendPrivateMessage (newMessage, string.Empty, string.Empty, GlobalVariables.Player.key_value_data.ParseString("badge_url"));
		}
		else
		{
			ToastBox.instance.Show("ID_YouNeedToTypeSomething");
		}
	}

	void onMessageBoxOKClicked(int returnedCode)
	{
		if(returnedCode == -9)
		{
			Application.Quit();
		}		
	}

	void onSticker()
	{
		Box_Stickers.instance.Show ();
	}

	protected virtual void OnStickerSelected(StickerItem stickerItem)
	{
		// The sticker event is global, so it is ignored while this box is not active.
		if(!bActive)	return;

		Box_Stickers.instance.Hide ();

		// Sends the literal text "sticker" with the sticker id and its icon_url_300 image, and no
		// badge.
		onSendPrivateMessage("sticker", stickerItem.sticker.my_id, stickerItem.sticker.images.ParseString("icon_url_300"), string.Empty);
		bCanSendSticker	= false;
		Invoke("ResetSendSticker", 10.0f);
	}

	void ResetSendSticker()
	{
		bCanSendSticker	= true;
	}

	void onSendPrivateMessage(string message, string sticker_id = "", string sticker_url = "", string badge_url = "")
	{
		// Nothing is sent when both the text and the sticker URL are empty.
		if(!string.IsNullOrEmpty(message) || !string.IsNullOrEmpty(sticker_url))
		{
			string player_id = messageInfo.my_id;
			// If the conversation id is the local player's own id, the recipient becomes
			// player_id_from. An empty id also falls back to player_id_from.
			if(player_id == GlobalVariables.Player.my_id)
			{
				player_id	= messageInfo.player_id_from;
			}
			if(string.IsNullOrEmpty(player_id))
			{
				player_id	= messageInfo.player_id_from;
			}
			PR_ChatPrivateMessage.Create (player_id, message, sticker_id, sticker_url);
			
			// The shown message is built locally with the current time, not taken from the
			// server's reply, so it appears even if the create request fails.
			PR_ChatMessage chatMessage	= new PR_ChatMessage();
			chatMessage.fb_id				= GlobalVariables.Player.fb_id;
			chatMessage.player_id			= GlobalVariables.Player.my_id;
			chatMessage.message				= message;
			chatMessage.sticker_url			= sticker_url;
			chatMessage.badge_url			= badge_url;
			chatMessage.created_at			= DateTime.Now;
			adapterChat.AddItem(chatMessage);
			adapterChat.ScrollToLast();
			
			inputField.text			= string.Empty;
			curChatMessage = string.Empty;
		}
	}
	
	protected int callbackItems(WWW www)
	{
		BusyIndicatorBox.instance.Hide ();		
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			JArray returnedData = PR_Resource.LoadJDataArray(www.text, out returnedCode);
			
			if (returnedCode == 200) {
				// The adapter is emptied before the sorted list is created, so a reload does not
				// append to the old messages.
				adapterChat.ResetItems(new List<PR_ChatMessage>());
				List<PR_ChatMessage> items	= new List<PR_ChatMessage>();
				
				foreach( var eInfo in returnedData)
				{
					PR_ChatMessage chatMessage	= new PR_ChatMessage(eInfo as JObject);
					items.Add(chatMessage);
				}
				
				items.Sort(new SortByDateHelper());
				adapterChat.CreateItems(items);
				adapterChat.ScrollToLast();
			}
		}
		else if(!PR_Config.bReleaseVersion)
		{
			Debug.Log(www.error);
		}
		
		return 0;
	}
}
