/*
 * Pooled cell that loads a user's profile picture by fb_id and sends its button's clicks to
 * onChannelClicked through the event listener.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class ChannelItem : PoolObject
{
	public UI_Image iconProfile;

	public FontSelector txtTitle;

	public UI_Button btnChannel;

	private PR_User user;

	protected override void Started()
	{
		this.btnChannel.AddEventListener(base.gameObject, "onChannelClicked", "onSelectionChanged");
	}

	public void Initialise(PR_User user)
	{
		this.user = user;
		this.iconProfile.LoadImage(user.fb_id, true, null);
	}

	private void onChannelClicked()
	{
	}
}
