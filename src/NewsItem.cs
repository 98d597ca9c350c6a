/*
 * List cell for one news article: it shows the title, categories and a small image. Its button
 * hides the dashboard and opens the article's detail box.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class NewsItem : EnhancedScrollerCellViewItem 
{
	public UI_Button		btnMore;
	
	public Text				txtName;
	public Text				txtCategory;
	
	private PR_News		news;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started ()
	{
		btnMore.AddEventListener(this.gameObject, "onMore", "onSelectionChanged");
		
		imgIcon.AssignDefault (defaultAvater);
	}
	
	public override void Initialise (BaseEnhancedScrollerData data)
	{
		this.data = data;
		// The default image is set on every Initialise, so it shows until LoadImage replaces it,
		// and it stays when data.news is null.
		imgIcon.AssignDefault (defaultAvater);

		// A null news entry leaves the texts as they were and only resets the image.
		if (data.news != null)
		{
			AssignData (data.news);
		}
	}
	
	protected override void AssignData <T>(T data)
	{
		PR_News news = data as PR_News;
		FillData (news);
	}
	#endregion
	
	void FillData (PR_News news)
	{
		this.news = news;
		
		if (news != null)
		{
			txtName.text = news.title;
			txtCategory.text = news.strCategories;
			imgIcon.LoadImage(news.ImageSmall);
		}
	}
	
	//=============================================================================
	#region Callback Methods
		
	void onMore ()
	{
		// Set before the dashboard is hidden, as a shared flag for other code to read.
		GlobalVariables.bDontRefresh = true;
		
		Box_Dashboard.instance.Hide();
		Box_NewsDetails.instance.Show (news);
	}
	#endregion
}
