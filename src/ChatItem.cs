/*
 * Builds one chat bubble from a PR_ChatMessage, putting the local player's messages on the right
 * and everyone else's on the left, each as either a sticker image or text. PreInitialise stores
 * the message pair and builds the bubble at once only when the object is active and enabled;
 * otherwise it leaves bInitialsised false. The previous message decides whether a left bubble
 * repeats the sender's name, date and icon. Clicking the profile opens another player's profile
 * and hides the chat box, and Show and Hide drive the child ItemAnimators.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class ChatItem : MonoBehaviour
{
	private void Start()
	{
		// Replaces any array assigned in the inspector with the ItemAnimators found among the
		// children.
		this.animators = base.GetComponentsInChildren<ItemAnimator>();
		this.initialBackgroundWidth = LayoutUtility.GetPreferredWidth(this.backMessage.GetComponent<RectTransform>());
		this.initialBackgroundHeight = LayoutUtility.GetPreferredHeight(this.backMessage.GetComponent<RectTransform>());
		// The profile button is optional, and prefabs without one get no click handler.
		if (this.btnProfile != null)
		{
			this.btnProfile.AddEventListener(base.gameObject, "onProfileClicked", "onSelectionChanged");
		}
	}

	public void PreInitialise(PR_ChatMessage chatMessage, PR_ChatMessage previousChatMessage)
	{
		this.chatMessage = chatMessage;
		this.previousChatMessage = previousChatMessage;
		if (base.isActiveAndEnabled)
		{
			this.Initialise(chatMessage, previousChatMessage);
			return;
		}
		this.bInitialsised = false;
	}

	/// <summary>
	/// Every part is switched off first so a reused item keeps nothing from its earlier message.
	/// previousChatMessage is dereferenced, so it must not be null.
	/// </summary>
	public void Initialise(PR_ChatMessage chatMessage, PR_ChatMessage previousChatMessage)
	{
		this.objIcon.SetActive(false);
		this.objMessageLeft.SetActive(false);
		this.objMessageRight.SetActive(false);
		this.imgSticker.gameObject.SetActive(false);
		this.imgMySticker.gameObject.SetActive(false);
		this.txtMessage.gameObject.SetActive(false);
		this.txtName.gameObject.SetActive(false);
		this.txtDate.gameObject.SetActive(false);
		this.txtMyMessage.gameObject.SetActive(false);
		string player_name = chatMessage.player_name;
		string prettyDate = PR_Extensions.toPrettyDate(chatMessage.created_at, false);
		// Any sticker_url other than the empty string counts as a sticker, and the message text is
		// then not shown.
		bool hasSticker = chatMessage.sticker_url != string.Empty;
		// Example: for three messages in a row from player 7, only the first shows a header and
		// the next two are plain bubbles.
		bool isSameSender = chatMessage.player_id == previousChatMessage.player_id;
		if (chatMessage.isMine())
		{
			this.objMessageRight.SetActive(true);
			if (hasSticker)
			{
				this.imgMySticker.gameObject.SetActive(true);
				this.imgMySticker.AssignDefault(this.defautSticker);
				this.imgMySticker.LoadImage(chatMessage.sticker_url, false, null);
			}
			else
			{
				this.txtMyMessage.gameObject.SetActive(true);
				this.txtMyMessage.text = chatMessage.message;
			}
		}
		else
		{
			this.objMessageLeft.SetActive(true);
			// Name and date are filled even for same-sender messages, but they stay hidden unless
			// the header is switched on below.
			this.txtName.text = player_name;
			this.txtDate.text = prettyDate;
			if (hasSticker)
			{
				this.imgSticker.gameObject.SetActive(true);
				this.imgSticker.AssignDefault(this.defautSticker);
				this.imgSticker.LoadImage(chatMessage.sticker_url, false, null);
			}
			else
			{
				this.txtMessage.gameObject.SetActive(true);
				this.txtMessage.text = chatMessage.message;
			}
			if (!isSameSender)
			{
				this.txtName.gameObject.SetActive(true);
				this.txtDate.gameObject.SetActive(true);
				this.objIcon.SetActive(true);
				// Badge and icon are optional. Each gets its default sprite first, so a skipped
				// load still shows an image.
				if (this.imgBadge)
				{
					this.imgBadge.AssignDefault(this.defaultBadge);
					if (chatMessage.badge_url != string.Empty)
					{
						this.imgBadge.LoadImage(chatMessage.badge_url, false, null);
					}
				}
				if (this.imgIcon)
				{
					this.imgIcon.AssignDefault(this.defaultSprite);
					if (!string.IsNullOrEmpty(chatMessage.fb_id))
					{
						this.imgIcon.LoadImage(chatMessage.fb_id, true, null);
					}
				}
			}
		}
		// The flag is set on the message itself, not on this item, to mark that it needs a size
		// update.
		chatMessage.HasPendingVisualSizeChange = true;
		this.bInitialsised = true;
	}

	private void LoadIcon()
	{
		float preferredWidth = LayoutUtility.GetPreferredWidth(this.txtMessage.GetComponent<RectTransform>());
		float preferredHeight = LayoutUtility.GetPreferredHeight(this.txtMessage.GetComponent<RectTransform>());
		if (this.chatMessage.message.Length <= 40)
		{
			this.backMessage.sizeDelta = new Vector2(preferredWidth + 50f, preferredHeight + 30f);
			return;
		}
		if (this.chatMessage.player_id == GlobalVariables.Player.my_id)
		{
			this.backMessage.sizeDelta = new Vector2(preferredWidth - 170f, preferredHeight + 30f);
			return;
		}
		this.backMessage.sizeDelta = new Vector2(preferredWidth - 420f, preferredHeight + 30f);
	}

	private void onProfileClicked()
	{
		// Clicking your own message never opens a profile. The new player gets only my_id and
		// user_id from the message, then ChatMenu is recorded as the last menu and the chat box is
		// hidden.
		if (this.chatMessage != null && this.chatMessage.player_id != PR_Player.Player.my_id)
		{
			Vector3 anchoredPosition3D = base.GetComponent<RectTransform>().anchoredPosition3D;
			anchoredPosition3D.x += 800f;
			anchoredPosition3D.y -= 600f;
			PR_Player player = new PR_Player();
			player.my_id = this.chatMessage.player_id;
			player.user_id = this.chatMessage.user_id;
			Box_OtherPlayerProfile.instance.Show(player);
			GlobalVariables.lastMenu = MenuType.ChatMenu;
			Box_Chat.instance.Hide();
			return;
		}
		if (this.chatMessage != null && this.chatMessage.player_id != GlobalVariables.Player.my_id)
		{
			Vector3 position = base.GetComponent<RectTransform>().anchoredPosition3D;
			PR_Player otherPlayer = new PR_Player();
			otherPlayer.my_id = this.chatMessage.player_id;
			otherPlayer.user_id = this.chatMessage.user_id;
			Box_OtherPlayerProfile.instance.Show(otherPlayer);
			GlobalVariables.lastMenu = MenuType.ChatMenu;
			Box_Chat.instance.Hide();
		}
	}

	public void Show()
	{
		// Invoke looks the method up by its name, so renaming ShowAnimations silently stops it.
		// The animations start 0.25 seconds after the call.
		base.Invoke("ShowAnimations", 0.25f);
	}

	private void ShowAnimations()
	{
		foreach (ItemAnimator itemAnimator in this.animators)
		{
			itemAnimator.ShowAnimations();
		}
	}

	public void Hide()
	{
		foreach (ItemAnimator itemAnimator in this.animators)
		{
			// A zero delay hides every animator at once.
			itemAnimator.HideAnimations(0f);
		}
	}

	public ItemAnimator[] animators;

	public GameObject objIcon;

	public GameObject objMessageLeft;

	public GameObject objMessageRight;

	public UI_Button btnProfile;

	public Sprite defaultSprite;

	public Sprite defautSticker;

	public Sprite defaultBadge;

	public UI_Image imgIcon;

	public UI_Image imgSticker;

	public UI_Image imgMySticker;

	public UI_Image imgBadge;

	public Text txtName;

	public Text txtMessage;

	public Text txtDate;

	public Text txtMyMessage;

	public RectTransform backMessage;

	private PR_ChatMessage chatMessage;

	private PR_ChatMessage previousChatMessage;

	private float initialBackgroundWidth;

	private float initialBackgroundHeight;

	private bool bInitialsised;
}
