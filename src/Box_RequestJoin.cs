/*
 * Shows an incoming invite and answers it over chat. Accepting sends a "true" reply, records the
 * sender, marks the game as played with friends, fires the invite-accepted event and opens the
 * main menu. Going back sends a "false" reply instead. Replies go out only when the box holds a
 * chat message.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using AldaRex;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Box_RequestJoin : HUDBox {
	static Box_RequestJoin s_Instance = null;
	public static Box_RequestJoin instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_RequestJoin)) as Box_RequestJoin;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public UI_Button btnAccept;
	public FontSelector txtDescription;

	/// <summary>
	/// Invite being answered. It is set only by Show(ChatMessage).
	/// </summary>
	ChatMessage chatMessage;

	protected override void Started()
	{
		btnAccept.AddEventListener(this.gameObject, "onAccept", "onSelectionChanged");
	}

    public void Show(ChatMessage chatMessage)
    {
        base.Show();
		this.chatMessage = chatMessage;

		txtDescription.SetText (chatMessage.message, true);
    }

	/// <summary>
	/// Sets the text only and does not touch chatMessage.
	/// </summary>
	public void Show(string message)
    {
        base.Show();

		txtDescription.SetText (message, true);
    }

    void onAccept()
    {
        SendChatMessage("reply_join", "true", string.Format("{0} accepted your invite.", GlobalVariables.Player.name));

		if (chatMessage != null)
			GlobalVariables.sender = chatMessage.sender;

		// Calls the base back handler, not this class's override, so no "rejected" reply follows
		// the acceptance.
		base.onBack ();

		GlobalVariables.bPlayingWithFriends = true;

		PR_Events.FireInviteAccepted (true);

		MainMenuManager.instance.CreateBox (MenuType.MainMenu);
    }

	protected override void onBack()
    {
        SendChatMessage("reply_join", "false", string.Format("{0} rejected your invite.", GlobalVariables.Player.name));

        base.onBack();
    }

    void SendChatMessage(string type, string status, string message)
    {
        // Without a stored chat message there is no one to reply to.
        if (chatMessage == null)
            return;

        // Reply payload. receiver_player_id is set to the sender of the invite, and accepted
        // carries the "true" or "false" status.
        Dictionary<string, string> newMessage = new Dictionary<string, string>();
        newMessage["application"] = PR_Config.instance.appSKU;
        newMessage["type"] = type;
        newMessage["locale"] = PR_Profile.Locale;
        newMessage["fb_id"] = GlobalVariables.Player.fb_id;
        newMessage["player_name"] = GlobalVariables.Player.name;
        newMessage["sender_player_id"] = GlobalVariables.Player.my_id;
        newMessage["receiver_player_id"] = chatMessage.sender_player_id;
        newMessage["accepted"] = status;
        newMessage["avater_content_urls"] = PR_Utility.ParseHashtable(GlobalVariables.Player.avater, "content_urls").ToString();
        newMessage["sender"] = GlobalVariables.Player.toJsonMinify();
        newMessage["message"] = message;
        // UTC time, formatted with the current culture.
        newMessage["created_at"] = DateTime.UtcNow.ToString();

        PhotonChatUI.ChatManager.Instance.PublishMessage(newMessage);
    }
}
