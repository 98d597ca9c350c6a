/*
 * List cell that shows one advertised game from a PR_Advertisement and opens its download link
 * when its button is pressed.
 */
using UnityEngine;
using AldaRex;

public class MoreGameItem : EnhancedScrollerCellViewItem 
{
	public UI_Button		btnDownload;
	
	private PR_Advertisement		advertisement;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		// The button is wired to onDownload by its name string, so the method name and this string
		// must stay in step.
		btnDownload.AddEventListener(this.gameObject, "onDownload", "onSelectionChanged");
	}
	
	protected override void AssignData <T>(T data)
	{
		// Exact type check: data of any other type, including a subclass of PR_Advertisement,
		// leaves the cell unchanged.
		if (data.GetType() == typeof(PR_Advertisement))
		{
			PR_Advertisement advertisement = data as PR_Advertisement;
			FillData (advertisement);
		}
	}

	#endregion
	
	//=============================================================================
	#region Public Methods
	public void FillData (PR_Advertisement advertisement)
	{
		this.advertisement = advertisement;
		
		// Title and short description come from the "mm" entry of each text object.
		txtTitle.SetText(PR_Utility.ParseString (advertisement.title, "mm"), false, ELanguage.None, false);
		txtDescription.SetText(PR_Utility.ParseString (advertisement.desc_short, "mm"), false, ELanguage.None, false);
		
		string url = PR_Utility.ParseString (advertisement.images, "icon_url_300");
		imgIcon.LoadImage(url);
	}
	#endregion
	
	//=============================================================================
	#region Callback Methods
		
	void onDownload ()
	{
		// Uses the advertisement stored by the last FillData call.
		Application.OpenURL (advertisement.GetDownloadLink());
	}
	#endregion
}
