/*
 * Shows the hourly bonus panel and handles claiming it. On Show the claim button is disabled and
 * the server is asked whether the bonus is ready. A 200 reply enables the button and shows a ready
 * label; any other reply shows the server's remaining-time message. Claiming shows the busy
 * indicator and sends the claim request. A 200 reply hides the panel, credits 600 gold, syncs the
 * claim time and schedules a local reminder. The busy indicator stays up until callbackSync hides
 * it. bCanClaim links the two requests, so onClaim does nothing until a check has succeeded.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using AldaRex;


public class Box_HourlyBonus : HUDBox {

	static Box_HourlyBonus s_Instance = null;

	/// <summary>
	/// Finds the scene instance on first access and caches it; if none exists it logs and returns
	/// null.
	/// </summary>
	public static Box_HourlyBonus instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_HourlyBonus)) as Box_HourlyBonus;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit() {
		s_Instance = null;
	}

	public FontSelector	txtTime;
	public UI_Button 	btnClaim;

	private bool	bCanClaim;

	protected override void Started () {
		btnClaim.AddEventListener(this.gameObject,"onClaim", "onSelectionChanged");
	}

	public override void Show() {
		base.Show();
		btnClaim.SetInteractable(false);
		PR_Player.CheckHourlyBonus(callbackHourlyBonus);
	}

	private void onClaim() {
		// Ignores clicks until callbackHourlyBonus has seen a 200 reply.
		if(!bCanClaim) {return;}
		BusyIndicatorBox.instance.Show();
		PR_Player.ClaimHourlyBonus(callbackHourlyBonusClaim);
	}

	int callbackHourlyBonus(WWW www) {
		// On a network error nothing changes, so the button stays disabled and bCanClaim keeps its
		// old value.
		if(string.IsNullOrEmpty(www.error)) {
			int _statusCode = -1;
			Hashtable hashResponse  = PR_Resource.LoadData( www.text, out _statusCode );
			if(_statusCode == 200) {
				btnClaim.SetInteractable(true);
				txtTime.SetText("ID_Ready",true, ELanguage.None,false);
				bCanClaim = true;
			}
			else {
				Hashtable hashReply  		= (Hashtable)MiniJSONL.jsonDecode( www.text );
				// The server's "message" value is shown with " left" appended.
				txtTime.SetText(PR_Utility.ParseString(hashReply,"message") +" left",false,ELanguage.None,false);
			}
		}
		return 0;
	}

	int callbackHourlyBonusClaim(WWW www) {
		if(string.IsNullOrEmpty(www.error)) {
			int _statusCode = -1;
			Hashtable hashResponse  = PR_Resource.LoadData( www.text, out _statusCode );
			if(_statusCode == 200) {
				btnClaim.SetInteractable(false);
				bCanClaim = false;
				Hide();

				int goldReward = 600;

				PR_PlayerBase.AddCredits(goldReward,"hourly_bonus", PR_Config.instance.appSKU);				
				// The busy indicator shown in onClaim stays visible until this sync reply reaches
				// callbackSync.
				PR_Player.UpdateHourlyLoginSyncedTime(callbackSync);

				// The 600 passed to the format string is the same amount as goldReward.
				string strTitle = string.Format(Localisation.instance.GetText("ID_HourlyLoginBonusReady",ELanguage.Myanmar_Zawgyi), 600);
				int hourSecond = 7200; // 2 hours = (60 * 60 * 2)
				PR_PushNotificationsManager.instance.ScheduleLocalNotifications(System.DateTime.Now.AddSeconds(hourSecond), strTitle, null);
			}
			else {
				// The busy indicator is hidden here because no sync request follows a rejected
				// claim.
				BusyIndicatorBox.instance.Hide();
				Hashtable hashReply  		= (Hashtable)MiniJSONL.jsonDecode( www.text );
				txtTime.SetText(PR_Utility.ParseString(hashReply,"message") +" left",false,ELanguage.None,false);
			}
		}
		return 0;
	}

	int callbackSync(WWW www) {
		BusyIndicatorBox.instance.Hide();
		return 0;
	}
}
