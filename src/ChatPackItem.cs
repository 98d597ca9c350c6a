/*
 * Chat pack button that sends its message through Messenger under onChatItemClicked when its pack
 * is owned or is chat_pack_basic. Otherwise it shows a not-owned warning.
 */
using System;
using AldaRex;
using UnityEngine;

public class ChatPackItem : MonoBehaviour
{
	private void Start()
	{
		this.btnChatPackItem.AddEventListener(base.gameObject, "onItemClicked", "onSelectionChanged");
	}

	public void Initialise(string type, string strMessage)
	{
		this.strMessage = strMessage;
		this.type = type;
		this.txtMessage.SetText(strMessage, false, ELanguage.None, false);
	}

	private void onItemClicked()
	{
		if (this.IsPackOwned(this.type) || this.type == "chat_pack_basic")
		{
			Messenger<string>.Invoke("onChatItemClicked", this.strMessage);
			return;
		}
		MessageBoxType type = MessageBoxType.OK;
		string header = "ID_Warning";
		string text = "ID_ChatPackNotOwned";
		UI_MessageBox.instance.Show(base.gameObject, header, text, type, 0, true);
	}

	private bool IsPackOwned(string packName)
	{
		// A null or empty item list counts as not owned.
		if (PR_Player.Player.items != null && PR_Player.Player.items.Count > 0)
		{
			string text = PR_Player.Player.itemListString();
			// This is a substring test on the joined item list, so a pack name that appears inside
			// a longer item name also counts as owned.
			if (text.Contains(packName))
			{
				return true;
			}
		}
		return false;
	}

	public UI_Button btnChatPackItem;

	public FontSelector txtMessage;

	private string type;

	private string strMessage;
}
