/*
 * List cell for one promoted game, filled from a PR_Advertisement. Its button opens the game's
 * download link. Text is read from "zawgyi" entries, and there is no type check on assigned data.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class PromotedGameItem : EnhancedScrollerCellViewItem 
{
	public UI_Button		btnDownload;
	
	
	PR_Advertisement		advertisement;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		btnDownload.AddEventListener(this.gameObject, "onDownload", "onSelectionChanged");
	}
	
	protected override void AssignData <T>(T data)
	{
		// Data that is not a PR_Advertisement reaches FillData as null.
		PR_Advertisement advertisement = data as PR_Advertisement;
		FillData (advertisement);
	}

	#endregion
	
	void FillData (PR_Advertisement advertisement)
	{
		this.advertisement = advertisement;
		
		// Title and short description come from the "zawgyi" entry of each text object.
		txtTitle.SetText(PR_Utility.ParseString (advertisement.title, "zawgyi"), false, ELanguage.None, false);
		txtDescription.SetText(PR_Utility.ParseString (advertisement.desc_short, "zawgyi"), false, ELanguage.None, false);
		
		string url = PR_Utility.ParseString (advertisement.images, "icon_url_300");
		imgIcon.LoadImage(url);
	}
	
	//=============================================================================
	#region Callback Methods
		
	void onDownload ()
	{
		// Uses the advertisement stored by the last FillData call.
		Application.OpenURL (advertisement.GetDownloadLink());
	}
	#endregion
}
