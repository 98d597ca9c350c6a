/*
 * Pooled result row for a finished two-player session. It splits the round data into the local
 * player's and the opponent's by the local my_id, shows both pictures, names and scores, and marks
 * a win, draw or loss. Each Initialise also records a win, draw or lost custom data field with
 * value 1 on the player. IsWon reads the same round data, so it is valid only after Initialise.
 */
using System.Collections;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class GameSessionItem : PoolObject
{
	public void Initialise(PR_GameSession session)
	{
		this.session = session;
		// All three result markers are cleared so that a reused row shows only one of them.
		this.objWin.SetActive(false);
		this.objLost.SetActive(false);
		this.objDraw.SetActive(false);
		this.roundData01 = PR_GameSession.GetRoundData(session.round_data, PR_Player.Player.my_id);
		this.roundData02 = PR_GameSession.GetOtherPlayerRoundData(session.round_data, PR_Player.Player.my_id);
		this.imgProfile01.LoadImage(this.roundData01.fb_id, true, null);
		this.imgProfile02.LoadImage(this.roundData02.fb_id, true, null);
		this.txtName01.Text = this.roundData01.player_name;
		this.txtName02.Text = this.roundData02.player_name;
		this.txtScores01.Text = this.roundData01.score.ToString();
		this.txtScores02.Text = this.roundData02.score.ToString();
		// Winnings are entry_fees doubled on a win, entry_fees on a draw and 0 on a loss. For
		// example, with a fee of 50, scores of 120 to 90 show 100 and 90 to 90 show 50.
		if (this.roundData01.score > this.roundData02.score)
		{
			this.objWin.SetActive(true);
			// This runs on every Initialise, including when a pooled row is reused for another
			// session.
			PR_PlayerBase.AddCustomDataField("win", 1, null);
			this.txtWinnings.SetText((session.entry_fees * 2).ToString(), false, ELanguage.None, false);
			return;
		}
		if (this.roundData01.score == this.roundData02.score)
		{
			this.objDraw.SetActive(true);
			PR_PlayerBase.AddCustomDataField("draw", 1, null);
			this.txtWinnings.SetText(session.entry_fees.ToString(), false, ELanguage.None, false);
			return;
		}
		this.objLost.SetActive(true);
		PR_PlayerBase.AddCustomDataField("lost", 1, null);
		this.txtWinnings.SetText("0", false, ELanguage.None, false);
	}

	public bool IsWon()
	{
		return this.roundData01.score > this.roundData02.score;
	}

	private void AssignPicture(string fb_id, Image imgIcon)
	{
		if (!string.IsNullOrEmpty(fb_id))
		{
			string url = string.Format("http://graph.facebook.com/{0}/picture?type={1}", fb_id, "large");
			if (PR_CacheManager.HasCachedImage(url))
			{
				Texture2D texture = PR_CacheManager.GetImageFromCache(url);
				imgIcon.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			else
			{
				imgIcon.sprite = null;
				base.StartCoroutine(this.DownloadPicture(url, imgIcon));
			}
		}
	}

	private IEnumerator DownloadPicture(string url, Image imgIcon)
	{
		WWW www = new WWW(url);
		// Waits for the download; a failed download is skipped and nothing is cached.
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			Texture2D texture = www.texture;
			imgIcon.sprite = Sprite.Create(texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			PR_CacheManager.AddImageToCache(url, www.texture);
		}
		yield break;
	}

	public UI_Image imgProfile01;

	public UI_Image imgProfile02;

	public FontSelector txtName01;

	public FontSelector txtName02;

	public FontSelector txtScores01;

	public FontSelector txtScores02;

	public FontSelector txtWinnings;

	public GameObject objWin;

	public GameObject objLost;

	public GameObject objDraw;

	private PR_GameRoundData roundData01;

	private PR_GameRoundData roundData02;

	private PR_GameSession session;
}
