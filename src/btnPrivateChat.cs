/*
 * Pooled button for one private conversation in a list. Initialise colours the name and adds a
 * suffix by the sender's role, then loads a profile picture. A click sends the conversation back
 * to the listener as onPrivateChatClicked.
 */
using UnityEngine;
using AldaRex;

public class btnPrivateChat : PoolObject
{
	public UI_Image					imgIcon;
	public Sprite					defaultSprite;
	public UI_Button				btnChat;
	public UnityEngine.UI.Text		txtName;

	PR_PrivateMessageList			messageInfo;
	GameObject						listener;
	
	/*=======================================================*/
	/* Initialisation Functions */
	/*=======================================================*/

	protected override void Started ()
	{
		btnChat.AddEventListener(gameObject, "onChatClicked", "onSelectionChanged");
	}

	public void Initialise(GameObject listener, PR_PrivateMessageList messageInfo)
	{
		this.messageInfo = messageInfo;
		this.listener = listener;
		
		//Check if the messages are from any admins or mods.
		Color roleColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		string accountType = string.Empty;
		
		// Moderator and admin get the same green and reseller a light red. Any other role stays
		// white with no suffix.
		if (messageInfo.role == "moderator")
		{
			roleColor = new Color(82.0f / 255f, 218f / 255f, 0f);
			accountType = " (GM)";
		}
		else if (messageInfo.role == "admin")
		{
			roleColor = new Color(82.0f / 255f, 218f / 255f, 0f);
			accountType = " (ဂိုဏ္းခ်ဳပ္)";
		}
		else if (messageInfo.role == "reseller")
		{ 
			roleColor = new Color(242.0f / 255f, 105f / 255f, 105f / 255f);
			accountType = " (Reseller)";
		}

		// When messageInfo.name matches the local player's name, player_name_from is shown
		// instead.
		if (GlobalVariables.Player.name != messageInfo.name)
		{ 
			txtName.text = messageInfo.name  + accountType;
		}
		else
		{ 
			txtName.text = messageInfo.player_name_from  + accountType;
		}

		txtName.color = roleColor;
		
		imgIcon.AssignDefault(defaultSprite);
		imgIcon.LoadImage(messageInfo.player_to_fb_id, true);
	}

	private void onChatClicked()
	{
		// SendMessage requires a receiver here, so Unity logs an error if the listener has no
		// onPrivateChatClicked method.
		listener.SendMessage("onPrivateChatClicked", messageInfo);
	}
}
