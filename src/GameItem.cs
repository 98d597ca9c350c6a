/*
 * Pooled game tile that shows a game's title and the image at the icon_url_300 entry of its images
 * data, and opens the game's download link when the tile is clicked. The button is taken from this
 * same GameObject in Started, and FillData must run before any click because onMore reads game.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class GameItem : PoolObject
{
	protected override void Started()
	{
		this.btnMore = base.GetComponent<UI_Button>();
		this.btnMore.AddEventListener(base.gameObject, "onMore", "onSelectionChanged");
	}

	public void FillData(PR_Game game)
	{
		this.game = game;
		this.txtTitle.SetText(game.Title, false, ELanguage.None, false);
		string url = PR_Utility.ParseString(game.images, "icon_url_300", false);
		this.imgIcon.LoadImage(url, false, null);
	}

	private void onMore()
	{
		Application.OpenURL(this.game.GetDownloadLink());
	}

	public UI_Image imgIcon;

	public Sprite defaultAvater;

	public FontSelector txtTitle;

	public FontSelector txtDescription;

	public FontSelector txtStatus;

	private UI_Button btnMore;

	private PR_Game game;
}
