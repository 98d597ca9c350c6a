/*
 * Adds a clickable button to the inherited friend row, naming onItemClicked as the handler on this
 * game object.
 */
using UnityEngine;
using AldaRex;

public class Online_FriendItem : BossFight_FriendItem
{
	public UI_Button btnItem;
	public GameObject objAddIcon;

	protected override void Started () {
		base.Started ();
		btnItem.AddEventListener (gameObject, "onItemClicked", "onSelectionChanged");
	}
}
