/*
 * Shows a reward's icon and its title, read from the mm key of the title data rather than a
 * localised field.
 */
using UnityEngine;
using AldaRex;

public class RewardItem : PoolObject
{
	public UI_Image imgIcon;
	public FontSelector txtTitle;

	private PR_Reward reward;

	protected override void Started () {
		base.Started ();
	}

	public void Initialise(PR_Reward reward) {
		this.reward = reward;

		imgIcon.LoadImage (reward.images.ParseString ("icon_url_300", false), false, gameObject);
		txtTitle.SetText (reward.title.ParseString ("mm", false), true);
	}

	private void onItemClicked() {
		SendMessageUpwards ("OnAvaterItemClicked", this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Resizes the icon to its downloaded texture's size, so the icon keeps its own pixel size
	/// rather than the layout's.
	/// </summary>
	private void OnImageDownloaded() {
		imgIcon.imgIcon.SetNativeSize ();
	}
}
