/*
 * List cell for one player that shows the name and profile image and opens that player's profile
 * box when its button is pressed.
 */
using UnityEngine;
using AldaRex;

public class PlayerItem : EnhancedScrollerCellViewItem 
{
	public UI_Button		btnMore;
	
	public UnityEngine.UI.Text		txtName;
	
	PR_Player player;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		btnMore.AddEventListener(this.gameObject, "onMore", "onSelectionChanged");
	}
	
	protected override void AssignData <T>(T data)
	{
		// Exact type check: data of any other type leaves the cell unchanged.
		if (data.GetType() == typeof(PR_Player))
		{
			PR_Player _player = data as PR_Player;
			
			FillData (_player);
		}
	}
	#endregion
	
	//=============================================================================
	#region Public Methods
	
	void FillData (PR_Player player)
	{
		this.player = player;
		
		txtName.text = player.name;
		// The image URL is built from the player by MyUtility.ProfileIconURL.
		imgIcon.LoadImage(MyUtility.ProfileIconURL(player));
	}
	#endregion
	
	//=============================================================================
	#region Callback Methods
		
	void onMore ()
	{
		Vector3 pos = this.transform.GetComponent<RectTransform>().anchoredPosition3D;
		pos.y -= 250.0f;
		
		// Opens the profile box for the player stored by FillData.
		Box_OtherPlayerProfile.instance.Show (player);
	}
	#endregion
}
