/*
 * Row for one daily quest. Initialise gets the completion count from DailyQuestManager, fills the
 * text and the progress bar, and offers a claim button only once the required count is met and the
 * quest is not yet claimed. Pressing the button shows a busy indicator and sends a claim request.
 * Its callback records the claim or shows the error.
 */
using UnityEngine;

public class DailyQuestItem : PoolObject
{
	public UI_Button btnClaim;
	public GameObject objProgressBar;
	public UI_Image imgIcon;
	public FontSelector txtTitle;
	public FontSelector txtStatus;
	public FontSelector txtCredits;
	public FontSelector txtGems;
	public UI_ProgressBar progressBar;

	protected AldaRex.PR_DailyQuest dailyQuest;

	protected override void Started ()
	{
		base.Started ();
		
		btnClaim.AddEventListener (gameObject, "onClaim");
	}

	public void Initialise (AldaRex.PR_DailyQuest dailyQuest)
	{
		this.dailyQuest = dailyQuest;

		btnClaim.gameObject.SetActive (false);

		int num_times_already_completed = DailyQuestManager.GetNumTimesCompleted (dailyQuest.my_id);

		txtTitle.SetText (dailyQuest.localised_description);
		txtStatus.SetText (string.Format ("Completed {0}/{1}", num_times_already_completed, dailyQuest.num_times));
		txtCredits.SetText (dailyQuest.credits.ToString ());
		txtGems.SetText (dailyQuest.gems.ToString ());
		imgIcon.LoadImage ( AldaRex.PR_Utility.ParseString (dailyQuest.images, "icon_url_100"));

		// Progress is the completed fraction; for example, 2 of 5 gives 0.4. It stays 0 when
		// nothing has been completed.
		float progress = 0;
		if (num_times_already_completed > 0)
			progress = (float)num_times_already_completed / (float)dailyQuest.num_times;
		progressBar.SetAmount (progress);

		// A finished quest hides the progress bar and shows either the claim button or the
		// already-claimed status.
		if (num_times_already_completed >= dailyQuest.num_times)
		{
			if (DailyQuestManager.HasClaimed (dailyQuest.my_id))
			{
				txtStatus.SetText ("ID_AlreadyClaimed", true);
				btnClaim.gameObject.SetActive (false);
			} else
				btnClaim.gameObject.SetActive (true);

			objProgressBar.SetActive (false);
		} else
		{
			btnClaim.gameObject.SetActive (false);
			objProgressBar.SetActive (true);
		}
	}

	void onClaim ()
	{
		BusyIndicatorBox.instance.ShowWithoutBackground ();
		AldaRex.PR_DailyQuest.Claim (dailyQuest.my_id, callbackClaim);
	}

	protected virtual int callbackClaim (WWW www)
	{
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error))
		{
			int status_code = -1;
			Newtonsoft.Json.Linq.JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out status_code);
			if (status_code == 200)
			{
				DailyQuestManager.MarkDailyQuestAsClaimed (dailyQuest.my_id);
				btnClaim.gameObject.SetActive (false);
				txtStatus.SetText ("ID_AlreadyClaimed", true);
			} else
			{
				UI_MessageBox.instance.Show (gameObject, "Error", www.text);
			}
		} else
		{
			if (AldaRex.PR_Config.bReleaseVersion == false)
				Debug.Log (www.error);
			BusyIndicatorBox.instance.Hide ();
			UI_MessageBox.instance.Show (gameObject, "Error", www.error);
		}
        return 0;
	}
}
