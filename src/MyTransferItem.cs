/*
 * Shows one gift, key or private-message notification as a pooled list row, with a localised title
 * and the related player's picture. Initialise picks the player and the format arguments from the
 * notification type. A click on the row opens that player's profile or a private chat. Delete
 * tells a parent object through NotificationDeleted and marks the notification as read on the
 * server.
 */
using UnityEngine;
using AldaRex;

public class MyTransferItem : PoolObject
{
	public Sprite defaultSprite;
	public UI_Image imgIcon;
	public FontSelector txtTitle;
	public PR_Notification notification;
	public UI_Button btnMyItem;
	public UI_Button btnDelete;

	protected override void Started() {
		base.Started ();
		// Both buttons name a handler method on this game object: onMyItem for the row and
		// onDelete for the delete button.
		btnMyItem.AddEventListener (gameObject, "onMyItem", "onSelectionChanged");
		btnDelete.AddEventListener (gameObject, "onDelete", "onSelectionChanged");
	}

	public void Initialise(PR_Notification notification) {
		this.notification = notification;

		string title = string.Empty;
		string fbId = string.Empty;

		// The Myanmar format strings take the player name as {0} and the amount as {1}. Every
		// other language takes the amount first, so the two switches differ only in argument
		// order. For gift_credits_sent with 500 credits to Ann, Myanmar passes ("Ann", 500) and
		// the other languages pass (500, "Ann").
		if (Localisation.instance.Language == ELanguage.Myanmar) {
			switch (notification.type) {
				case "gift_credits_sent" :
					fbId = notification.player.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_NotificationCreditsSent"), notification.player.ParseString ("name", false), notification.credits);
					break;
				case "gift_gems_sent" :
					fbId = notification.player.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_NotificationGemsSent"), notification.player.ParseString ("name", false), notification.gems);
					break;
				case "gift_credits_received" :
					fbId = notification.player_from.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_NotificationCreditsReceived"), notification.player_from.ParseString ("name", false), notification.credits);
					break;
				case "gift_gems_received" :
					fbId = notification.player_from.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_NotificationGemsReceived"), notification.player_from.ParseString ("name", false), notification.gems);
					break;
				case "private_message" :
					fbId = notification.player_from.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_NotificationPrivateMessageReceived"), notification.player_from.ParseString ("name", false));
					break;
				// keys_received reads its count from the credits field and uses the picture of
				// player, not player_from.
				case "keys_received" :
					fbId = notification.player.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_KeysReceived"), notification.credits);
					break;
				}
		}
		else {
			// A type that no case matches leaves title and fbId empty. The row then shows a blank
			// title and only the default sprite.
			switch (notification.type) {
				case "gift_credits_sent" :
					fbId = notification.player.ParseString ("fb_id", false);
				title = string.Format (Localisation.instance.GetText ("ID_NotificationCreditsSent"), notification.credits, notification.player.ParseString ("name", false));
					break;
				case "gift_gems_sent" :
					fbId = notification.player.ParseString ("fb_id", false);
				title = string.Format (Localisation.instance.GetText ("ID_NotificationGemsSent"), notification.gems, notification.player.ParseString ("name", false));
					break;
				case "gift_credits_received" :
					fbId = notification.player_from.ParseString ("fb_id", false);
				title = string.Format (Localisation.instance.GetText ("ID_NotificationCreditsReceived"), notification.credits, notification.player_from.ParseString ("name", false));
					break;
				case "gift_gems_received" :
					fbId = notification.player_from.ParseString ("fb_id", false);
				title = string.Format (Localisation.instance.GetText ("ID_NotificationGemsReceived"), notification.gems, notification.player_from.ParseString ("name", false));
					break;
				case "private_message" :
					fbId = notification.player_from.ParseString ("fb_id", false);
				title = string.Format (Localisation.instance.GetText ("ID_NotificationPrivateMessageReceived"), notification.player_from.ParseString ("name", false));
					break;
				case "keys_received" :
					fbId = notification.player.ParseString ("fb_id", false);
					title = string.Format (Localisation.instance.GetText ("ID_KeysReceived"), notification.credits);
					break;
				}
		}

		txtTitle.SetText (title, true);
		// The default sprite goes on first, so a row with no Facebook id, or one whose download
		// has not finished, never shows a picture left over from an earlier pooled use.
		imgIcon.AssignDefault (defaultSprite);
		if (fbId != string.Empty) {
			imgIcon.LoadImage (fbId, true);
		}
	}

	/// <summary>
	/// Both PR_Player objects are built before the switch, whatever the type. Received gifts open
	/// the sender's profile and sent gifts open the recipient's. A private message opens a chat
	/// with the sender. keys_received and any other type do nothing.
	/// </summary>
	private void onMyItem() {
		PR_Player playerFrom = new PR_Player (notification.player_from);
		PR_Player playerTo = new PR_Player (notification.player);
		switch (notification.type) {
			case "gift_credits_received" :
				DestroyNotificationMenu ();
				Box_OtherPlayerProfile.instance.Show (playerFrom);
				break;
			case "gift_gems_received" :
				DestroyNotificationMenu ();
				Box_OtherPlayerProfile.instance.Show (playerFrom);
				break;
			case "gift_credits_sent" :
				DestroyNotificationMenu ();
				Box_OtherPlayerProfile.instance.Show (playerTo);
				break;
			case "gift_gems_sent" :
				DestroyNotificationMenu ();
				Box_OtherPlayerProfile.instance.Show (playerTo);
				break;
			case "private_message" :
				DestroyNotificationMenu ();
				Box_PrivateChat.instance.Show (playerFrom);
				break;
			}
	}

	private void DestroyNotificationMenu () {
	}

	/// <summary>
	/// The parent is told first, then the server is asked to mark the notification read by its
	/// my_id, with no callback for the result.
	/// </summary>
	private void onDelete() {
		SendMessageUpwards ("NotificationDeleted", notification);
		PR_Notification.MarkAsRead (notification.my_id, null);
	}
}
