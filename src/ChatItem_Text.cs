/*
 * Pooled chat line that shows the sender's name cut to 15 characters, the message text and a
 * profile picture, filled from either a ChatMessage or a PR_ChatMessage. The icon falls back to
 * defaultSprite and is loaded by fb_id only when one is present. Show starts the child animations
 * 0.25 seconds later through Invoke, and Hide stops them at once.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class ChatItem_Text : PoolObject
{
	protected override void Started()
	{
		// The animators are collected here, so Show and Hide need Started to have run first.
		this.animators = base.GetComponentsInChildren<ItemAnimator>();
	}

	public void Initialise(ChatMessage chatMessage)
	{
		this.chatMessage = chatMessage;
		this.txtName.SetText(PR_Utility.CutoutString(chatMessage.sender.name, 15), false, ELanguage.None, false);
		this.txtMessage.SetText(chatMessage.message, false, ELanguage.None, false);
		// The default is set before the conditional load so that an item reused from the pool
		// never keeps an earlier sender's picture.
		this.imgIcon.AssignDefault(this.defaultSprite);
		if (!string.IsNullOrEmpty(chatMessage.fb_id))
		{
			this.imgIcon.LoadImage(chatMessage.fb_id, true, null);
		}
	}

	public void Initialise(PR_ChatMessage chatMessage)
	{
		this.prChatMessage = chatMessage;
		this.txtName.SetText(PR_Utility.CutoutString(this.prChatMessage.player_name, 15), false, ELanguage.None, false);
		this.txtMessage.SetText(chatMessage.message, false, ELanguage.None, false);
		float preferredWidth = LayoutUtility.GetPreferredWidth(this.txtMessage.GetComponent<RectTransform>());
		this.imgIcon.AssignDefault(this.defaultSprite);
		if (!string.IsNullOrEmpty(chatMessage.fb_id))
		{
			this.imgIcon.LoadImage(chatMessage.fb_id, true, null);
		}
	}

	public void Show()
	{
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
			itemAnimator.HideAnimations(0f);
		}
	}

	public ItemAnimator[] animators;

	public Sprite defaultSprite;

	public UI_Image imgIcon;

	public FontSelector txtName;

	public FontSelector txtMessage;

	private ChatMessage chatMessage;

	private PR_ChatMessage prChatMessage;
}
