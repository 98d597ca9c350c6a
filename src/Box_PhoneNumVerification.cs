/*
 * Runs a phone-number verification dialog. The player picks a carrier, enters a number, requests
 * an SMS code and then submits it; on success the verified user is stored and, when auto-pay is
 * on, a carrier billing step starts. Show sets the carrier and the auto-pay flag and clears the
 * inputs, and the toggle handlers change the carrier and clear the number. onSend and onVerify
 * check the number against the carrier's prefix before calling the server. An incoming-code event,
 * subscribed while the script is enabled, fills the code field and runs onVerify directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Box_PhoneNumVerification : HUDBox
{
	#region Singleton:Box_PhoneNumVerification
	private static	Box_PhoneNumVerification	s_Instance	= null;

	/// <summary>
	/// The scene is searched only while the cache is null. If no object exists, every access
	/// repeats the search, logs a line and returns null.
	/// </summary>
	public static Box_PhoneNumVerification instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (Box_PhoneNumVerification)) as Box_PhoneNumVerification;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an Box_PhoneNumVerification object. \n You have to have exactly one Box_PhoneNumVerification in the scene.");
				}
			}
			
			return s_Instance;
		}
	}
	
	void OnApplicationQuit() 
	{
		s_Instance = null;
	}
	#endregion

	public UI_ToggleButton toggleBelverex;
	public UI_ToggleButton toggleOoredoo;
	public UI_ToggleButton toggleMPT;
	public UI_ToggleButton toggleMyTel;
	public UI_Button btnSend;
	public UI_Button btnCodeNoteReceive;
	public UI_Button btnVerify;
	public InputField inputPhoneNum;
	public InputField inputVerificationCode;

	/// <summary>
	/// The current carrier. Show and the toggle handlers set it, and it decides both the prefix
	/// check and the billing branch taken after verification.
	/// </summary>
	TelecomType telecomType;
	/// <summary>
	/// When false, a successful verification only stores the user and hides the box, with no
	/// billing call.
	/// </summary>
	bool		bAutoPay	= true;
	protected override void Started ()
	{
		base.Started ();

		// The toggles register only a click handler, while the buttons also name
		// onSelectionChanged. The handler names are strings, so they must match the method names
		// in this class.
		toggleBelverex.AddEventListener(gameObject, "onBelverex", string.Empty);
		toggleOoredoo.AddEventListener(gameObject, "onOoredoo", string.Empty);
		toggleMPT.AddEventListener(gameObject, "onMPT", string.Empty);
		toggleMyTel.AddEventListener(gameObject, "onMyTel", string.Empty);

		btnSend.AddEventListener(gameObject, "onSend", "onSelectionChanged");
		btnCodeNoteReceive.AddEventListener(gameObject, "onCodeNoteReceive", "onSelectionChanged");
		btnVerify.AddEventListener(gameObject, "onVerify", "onSelectionChanged");
	}	

	protected override void OnScriptEnable ()
	{
		base.OnScriptEnable ();
		
		// The subscription is added on enable and removed on disable, so a pushed code reaches
		// this box only while it is enabled.
		AldaRex.PR_Events.onVerificationCodeReceived += onVerificationCodeReceived;
	}

	protected override void OnScriptDisable ()
	{
		base.OnScriptEnable ();
		
		AldaRex.PR_Events.onVerificationCodeReceived -= onVerificationCodeReceived;
	}

	/// <summary>
	/// This path skips the Send step. The pushed code still goes through onVerify's prefix and
	/// length checks.
	/// </summary>
	void onVerificationCodeReceived(string code)
	{
		inputVerificationCode.text = code;
		onVerify();
	}

	/// <summary>
	/// The carrier choice drives both the prefix check and which billing call runs after
	/// verification; any type other than Belverex, Ooredoo or MyTel selects the MPT toggle.
	/// </summary>
	public void Show(TelecomType telecomType, bool bAutoPay = true)
	{
		base.Show ();
		this.bAutoPay = bAutoPay;
		this.telecomType = telecomType;

		if (telecomType == TelecomType.Belverex) {
			toggleBelverex.ToggleOnOff (true);
		} else if (telecomType == TelecomType.Ooredoo) {
			toggleOoredoo.ToggleOnOff (true);
		} else if (telecomType == TelecomType.MyTel) {
			toggleMyTel.ToggleOnOff (true);
		} else {
			toggleMPT.ToggleOnOff (true);
		}

		// Both fields are cleared on every Show, so anything typed before the box was reopened is
		// lost.
		inputPhoneNum.text = string.Empty;
		inputVerificationCode.text = string.Empty;

		// Unlocks the number field and Send button in case an earlier onSend locked them.
		inputPhoneNum.interactable	= true;
		btnSend.SetInteractable (true);
	}

	void onCodeNoteReceive()
	{
		// Lets the player edit the number and ask for a code again after a send has locked the
		// field.
		inputPhoneNum.interactable	= true;
		btnSend.SetInteractable (true);
	}

	void onSend()
	{
		// An invalid number stops here with a warning. Otherwise the request goes out and the
		// field stays locked until the callback reports a failure, or until onCodeNoteReceive or
		// Show unlocks it.
		if (!IsPhoneValid (telecomType)) {
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_ValidPhoneNeeded", MessageBoxType.OK, 0, true);
			return;
		}

		BusyIndicatorBox.instance.Show ();
		
		AldaRex.PR_User.RequestVerificationCode (inputPhoneNum.text, callbackVerifycationCodeRequest);

		inputPhoneNum.interactable			= false;
		btnSend.SetInteractable (false);
	}
	
	void onVerify()
	{
		if (!IsPhoneValid (telecomType)) {
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_ValidPhoneNeeded", MessageBoxType.OK, 0, true);
			return;
		}

		// Only the length is checked, not whether the characters are digits. For example, "1234"
		// is rejected and "12345" is sent.
		if (string.IsNullOrEmpty(inputVerificationCode.text) || inputVerificationCode.text.Length < 5) 
		{
			UI_MessageBox.instance.Show(gameObject, "Warning!", "Verification code should not  be less than 5 digits!", MessageBoxType.OK, 0, false);
			return;
		}
		
		BusyIndicatorBox.instance.Show ();

		AldaRex.PR_User.VerifyPhoneNumber (inputPhoneNum.text, inputVerificationCode.text, callbackVerify);
	}
	
	#region public-functions
	/// <summary>
	/// Unlike onVerify, this skips the prefix and length checks. It sends the given code together
	/// with whatever number is currently in the field.
	/// </summary>
	public void VerifyCode(string code)
	{
		BusyIndicatorBox.instance.Show ();
		inputVerificationCode.text = code;
		AldaRex.PR_User.VerifyPhoneNumber (inputPhoneNum.text, code, callbackVerify);
	}
	#endregion
	
	#region notification-listeners
	void onSkip()
	{
		// Only TelecomType.MPT and TelecomType.Ooredoo are charged here; any other carrier does
		// nothing.
		if (telecomType == TelecomType.MPT) {
			AldaRex.PR_IAPManager.UseMPTPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
		} else if (telecomType == TelecomType.Ooredoo) {
			AldaRex.PR_IAPManager.UseOoredooPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
		}
	}
	
	void onBelverex()
	{
		AssignPhoneNum (TelecomType.Belverex);
	}
	
	void onOoredoo()
	{
		AssignPhoneNum (TelecomType.Ooredoo);
	}
	
	void onMPT()
	{
		AssignPhoneNum (TelecomType.MPT);
	}

	void onMyTel()
	{
		AssignPhoneNum (TelecomType.MyTel);
	}
	
	/// <summary>
	/// Prefix test per carrier: Belverex "097", Ooredoo "099", MyTel "096". MPT always passes.
	/// Contains matches anywhere in the text, so "0912097" passes for Belverex.
	/// </summary>
	bool IsPhoneValid(TelecomType telecomType)
	{
		string validator = string.Empty;
		switch (telecomType) {
		case TelecomType.Belverex:
			validator = "097";
			break;
		case TelecomType.Ooredoo:
			validator = "099";
			break;
		case TelecomType.MyTel:
			validator = "096";
			break;
		case TelecomType.MPT:
			validator = "09";
			break;
		default:
			break;
		}

		if (telecomType == TelecomType.MPT) {
			return true;
		}

		return inputPhoneNum.text.Contains (validator);
	}

	void AssignPhoneNum(TelecomType telecomType)
	{
		// Changing the carrier clears the number, so a number typed for one carrier must be
		// entered again after switching toggles.
		this.telecomType = telecomType;
		inputPhoneNum.text = string.Empty;
	}
	
	#region call-back-functions
	/// <summary>
	/// A 200 status in the parsed body only confirms that the SMS was sent. A non-200 status shows
	/// the raw response text, and a transport error shows a connection message; both cases unlock
	/// the number field and Send button. The method returns 0 in every case.
	/// </summary>
	int callbackVerifycationCodeRequest(WWW www)
	{
		BusyIndicatorBox.instance.Hide ();	
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Hashtable returnedData = AldaRex.PR_Resource.LoadData (www.text, out returnedCode);
			
			if (returnedCode == 200) {
				UI_MessageBox.instance.Show(gameObject, "ID_CodeSent", "ID_ConfirmSMSCode", MessageBoxType.OK, -1, true);
			} else {
				UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
				
				inputPhoneNum.interactable			= true;
				btnSend.SetInteractable (true);
			}
		} else {
			UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
			
			inputPhoneNum.interactable			= true;
			btnSend.SetInteractable (true);
		}
		
		return 0;
	}

	/// <summary>
	/// On a 200 status, the parsed data is stored as the profile user and GlobalVariables.User is
	/// read back from PR_User.User. The inputs are then cleared and the box is hidden before any
	/// billing call is made.
	/// </summary>
	int callbackVerify(WWW www)
	{
		BusyIndicatorBox.instance.Hide ();
		
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Hashtable returnedData = AldaRex.PR_Resource.LoadData (www.text, out returnedCode);
			
			if (returnedCode == 200) {
				AldaRex.PR_Profile.User	= returnedData.toJson ();
				GlobalVariables.User			= AldaRex.PR_User.User;
				inputPhoneNum.text				= string.Empty;
				inputVerificationCode.text	= string.Empty;

				Hide ();
				if (bAutoPay) {
					// Belverex goes through a confirmation dialog; the other carriers are charged
					// immediately with the stored number and amount.
					if (telecomType == TelecomType.Belverex) {
						Box_ConfirmPayment.instance.Show (telecomType);
					} else if (telecomType == TelecomType.MPT) {
						AldaRex.PR_IAPManager.UseMPTPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
					} else if (telecomType == TelecomType.Ooredoo) {
						AldaRex.PR_IAPManager.UseOoredooPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
					} else if (telecomType == TelecomType.MyTel) {
						AldaRex.PR_IAPManager.UseMyTelPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
					}
				}
			} else {
				UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		
		return 0;
	}
	
	void onMessageBoxOKClicked(int returnedCode)
	{
		// Code 9 starts billing; types other than MPT and Ooredoo fall through to Belverex direct
		// charging.
		if (returnedCode == 9) {
			// The busy indicator is shown before the billing call, and nothing in this box hides
			// it again.
			BusyIndicatorBox.instance.Show ();
			if (telecomType == TelecomType.MPT) {
				AldaRex.PR_IAPManager.UseMPTPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
			} else if (telecomType == TelecomType.Ooredoo) {
				AldaRex.PR_IAPManager.UseOoredooPhoneBill (GlobalVariables.telecom.number, GlobalVariables.paymentAmount);
			} else {
				// This branch charges using the stored user's ph_belverex field, not the telecom
				// number used by the other two branches.
				AldaRex.PR_IAPManager.UseBelverexDirectCharging (GlobalVariables.User.ph_belverex);
			}
		}		
	}
	#endregion //call-back-functions
	#endregion //notification-listeners
}
