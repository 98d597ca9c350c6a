/*
 * List cell for one referred player that shows the player's name and profile image.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class ReferralPlayerItem : EnhancedScrollerCellViewItem 
{
	PR_Player player;
	
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		
	}
	
	protected override void AssignData <T>(T data)
	{
		// Data that is not a PR_Player reaches FillData as null.
		PR_Player _player = data as PR_Player;
		
		FillData (_player);
	}
	#endregion

		//=============================================================================
	#region Public Methods
	
	void FillData (PR_Player player)
	{
		this.player = player;
		
		txtTitle.SetText(player.name, false, ELanguage.None, false);
		
		string fbid = player.fb_id;
		// The default avatar shows until the image from MyUtility.ProfileIconURL replaces it.
		imgIcon.AssignDefault (defaultAvater);
		imgIcon.LoadImage (MyUtility.ProfileIconURL(player));
	}
	#endregion
	
	//=============================================================================
	#region Callback Methods
		
	void onItemClicked ()
	{
		
	}

	#endregion
}
