/*
 * Lets the user report another player for cheating, rudeness or another reason, and sends the
 * report to the server. Each toggle handler sets the reason index and the message text. onReport
 * checks the input and sends the report. callbackReport closes the box and records the report time
 * on success, or shows the error as a toast.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using AldaRex;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Box_Report : HUDBox {
	static Box_Report s_Instance = null;
	public static Box_Report instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_Report)) as Box_Report;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public ToggleGroup toggleGroup;
	public UI_ToggleButton toggleCheat;
	public UI_ToggleButton toggleRude;
	public UI_ToggleButton toggleOthers;
	public UI_Button btnReport;
	public InputField inputMessage;

	/// <summary>
	/// Player being reported, set by Show. onReport reads its ids.
	/// </summary>
	PR_Player player;

	/// <summary>
	/// 0 is cheat, 1 is rude and 2 is others. It starts at 0 to match the default message.
	/// </summary>
	int selectedIndex = 0;

	/// <summary>
	/// Holds the raw key until a toggle handler replaces it with looked-up text.
	/// </summary>
	string messageToReport = "ID_ReportCheat";

	public void Show(PR_Player player)
	{
		base.Show ();

		this.player = player;
	}

	protected override void Started()
	{
		base.Started ();

		btnReport.AddEventListener(this.gameObject, "onReport", "onSelectionChanged");

		toggleCheat.AddEventListener(this.gameObject, "onToggleCheat", string.Empty);
		toggleRude.AddEventListener(this.gameObject, "onToggleRude", string.Empty);
		toggleOthers.AddEventListener(this.gameObject, "onToggleOthers", string.Empty);
	}

	void onToggleCheat()
	{
		selectedIndex = 0;

		// Under Myanmar the text comes from MyanmarOriginal; every other language sends the
		// English text.
		if (Localisation.instance.Language == ELanguage.Myanmar) {
			messageToReport = Localisation.instance.GetText ("ID_ReportCheat", ELanguage.MyanmarOriginal);
		} else {
			messageToReport = Localisation.instance.GetText ("ID_ReportCheat", ELanguage.English);
		}
	}

	void onToggleRude()
	{
		selectedIndex = 1;

		if (Localisation.instance.Language == ELanguage.Myanmar) {
			messageToReport = Localisation.instance.GetText ("ID_ReportRude", ELanguage.MyanmarOriginal);
		} else {
			messageToReport = Localisation.instance.GetText ("ID_ReportRude", ELanguage.English);
		}
	}

	void onToggleOthers()
	{
		selectedIndex = 2;

		if (Localisation.instance.Language == ELanguage.Myanmar) {
			messageToReport = Localisation.instance.GetText ("ID_ReportOthers", ELanguage.MyanmarOriginal);
		} else {
			messageToReport = Localisation.instance.GetText ("ID_ReportOthers", ELanguage.English);
		}
	}

	void onReport()
	{
		// "Others" needs typed text of at least 10 characters. For example, 9 characters shows a
		// toast and sends nothing, leaving the input as typed.
		if (selectedIndex == 2 && inputMessage.text.Length < 10) {
			ToastBox.instance.Show ("ID_WriteSomethingToReport", true);
			return;
		}

		if (selectedIndex == 2) {
			messageToReport = inputMessage.text;
		}

		// The input is cleared before sending, whatever the request's outcome.
		inputMessage.text = string.Empty;

		BusyIndicatorBox.instance.ShowWithoutBackground ();

		// my_id is preferred; user_id is used only when my_id is null or empty.
		if (string.IsNullOrEmpty (player.my_id)) {
			PR_Player.ReportPlayer (player.user_id, messageToReport, callbackReport);
		} else {
			PR_Player.ReportPlayer (player.my_id, messageToReport, callbackReport);
		}
	}

	/// <summary>
	/// Closes the busy indicator that onReport opened, then handles the outcome. It always returns
	/// 0.
	/// </summary>
	protected int callbackReport (WWW www)
	{
		BusyIndicatorBox.instance.Hide ();

		if (string.IsNullOrEmpty (www.error)) {
			int code = -1;
			JObject json = PR_Resource.LoadJData (www.text, out code);
			// Only code 200 counts as success. Any other code shows the raw response text.
			if (code == 200) {
				Hide ();

				PR_Profile.LastReportTime = DateTime.Now.ToString ();

				UI_MessageBox.instance.Show (gameObject, "ID_Successful", "ID_ReportSuccessfulMessage", MessageBoxType.OK, -1, true);
			} else {
				ToastBox.instance.Show (www.text, false);
			}
		} else {
			ToastBox.instance.Show (www.error, false);
		}

		return 0;
	}
}
