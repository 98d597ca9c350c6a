/*
 * Fills a scroller cell with a friend's name and picture from either a PR_User or a
 * PR_FacebookFriend, and wires its more-button to open that user's profile. Only a PR_User fill
 * keeps the user field set, so the profile and remove actions work only for those cells, while a
 * Facebook fill clears it. Removal shows a busy indicator and sends the request; the callback then
 * hides the indicator and either deactivates the cell on status 200 or shows a connection error.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AldaRex
{
	public class FriendItem : EnhancedScrollerCellViewItem
	{
		protected override void Started()
		{
			this.btnMore.AddEventListener(base.gameObject, "onMore", "onSelectionChanged");
		}

		protected override void AssignData<T>(T data)
		{
			// The runtime type must match exactly, so instances of subclasses of either type fall
			// through and leave the cell unchanged.
			if (data.GetType() == typeof(PR_User))
			{
				this.FillData(data as PR_User);
				return;
			}
			if (data.GetType() == typeof(PR_FacebookFriend))
			{
				this.FillData(data as PR_FacebookFriend);
			}
		}

		private void FillData(PR_User user)
		{
			this.user = user;
			this.txtName.text = user.name;
			this.imgIcon.LoadImage(user.fb_id, true, null);
		}

		private void FillData(PR_FacebookFriend facebookFriend)
		{
			this.facebookFriend = facebookFriend;
			this.user = null;
			this.txtName.text = facebookFriend.name;
			this.imgIcon.LoadImage(facebookFriend.id, true, null);
		}

		/// <summary>
		/// Needs a PR_User; does nothing for a cell filled from a PR_FacebookFriend.
		/// </summary>
		private void onMore()
		{
			if (this.user == null)
			{
				return;
			}
			Vector3 anchoredPosition3D = base.transform.GetComponent<RectTransform>().anchoredPosition3D;
			anchoredPosition3D.y -= 250f;
			// Only user_id is set on the new player, and it comes from the user's my_id.
			PR_Player player = new PR_Player();
			player.user_id = this.user.my_id;
			Box_OtherPlayerProfile.instance.Show(player);
		}

		private void onRemove()
		{
			if (this.user == null)
			{
				return;
			}
			BusyIndicatorBox.instance.Show();
			PR_Friend.RemoveFriend(this.user.my_id, new Func<WWW, int>(this.callbackRemoveFriend));
		}

		private int callbackRemoveFriend(WWW www)
		{
			// The indicator shown by onRemove is hidden before the result is checked, so it also
			// goes away when the request fails.
			BusyIndicatorBox.instance.Hide();
			int statusCode = -1;
			PR_Resource.LoadData(www.text, out statusCode);
			if (statusCode != 200)
			{
				UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
			}
			else
			{
				base.gameObject.SetActive(false);
			}
			return 0;
		}

		public UI_Button btnMore;

		public Text txtName;

		public FontSelector txtRank;

		public Image imgIconRank;

		public Sprite[] ranks;

		public Transform[] objStars;

		private PR_User user;

		private PR_FacebookFriend facebookFriend;
	}
}
