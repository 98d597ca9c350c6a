/*
 * Asks the player for a phone number on one telecom network and starts verifying it. Show records
 * the TelecomType and turns on only that network's logo object. onVerify checks the number against
 * that type's prefix and a minimum length, stores it in GlobalVariables.verifyingPhoneNum, and
 * hands it to StartVerification together with this object.
 */
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class Box_PhoneNumber : HUDBox 
{
	private static Box_PhoneNumber s_Instance = null;
	
	public static Box_PhoneNumber instance
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = (Box_PhoneNumber)FindObjectOfType(typeof(Box_PhoneNumber));
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an Box_PhoneNumber object. \n You have to have exactly one Box_PhoneNumber in the scene.");
				}
			}
			
			return s_Instance;
		}
	}
	
	private void OnApplicationQuit() {
		s_Instance = null;
	}
	
	public GameObject objOoredoo;
	public GameObject objBelverex;
	public GameObject objMPT;
	public GameObject objMyTel;
	
	public UI_Button btnVerify;
	public InputField inputPhoneNum;
	
	TelecomType telecomType;
	
	protected override void Started() 
	{
		base.Started ();
		
		btnVerify.AddEventListener(this.gameObject, "onVerify", "onSelectionChanged");
	}
	
	protected override void OnScriptEnable ()
	{
		base.OnScriptEnable();
	}
	
	protected override void OnScriptDisable ()
	{
		base.OnScriptDisable();
	}
	
	/// <summary>
	/// All four logo objects are turned off first, so the logo from a previous type does not stay
	/// visible next to the new one.
	/// </summary>
	public void Show(TelecomType telecomType)
	{
		base.Show();
		
		this.telecomType = telecomType;
		
		objOoredoo.SetActive(false);
		objBelverex.SetActive(false);
		objMPT.SetActive(false);
		objMyTel.SetActive(false);
		
		switch (telecomType)
		{
		case TelecomType.Ooredoo:
			objOoredoo.SetActive(true);
			break;
		case TelecomType.Belverex:
			objBelverex.SetActive(true);
			break;
		case TelecomType.MPT:
			objMPT.SetActive(true);
			break;
		case TelecomType.MyTel:
			objMyTel.SetActive(true);
			break;
		}
		
		
	}
	
	/// <summary>
	/// An invalid number keeps the box open and shows a warning. A valid one hides the box before
	/// verification starts.
	/// </summary>
	void onVerify()
	{
		if(!IsPhoneValid())
		{
			UI_MessageBox.instance.Show(this.gameObject, "ID_Warning" , "ID_ValidPhoneNeeded", MessageBoxType.OK, 0, true);
			return;
		}               
		
		Hide();

		GlobalVariables.verifyingPhoneNum = inputPhoneNum.text;

		FBAccountKit.instance.StartVerification(this.gameObject, inputPhoneNum.text);
		
	}
	
	/// <summary>
	/// Makes two checks: the text must contain the type's prefix anywhere in it, not only at the
	/// start, and it must be at least 9 characters long. For MPT, "09123456" has the prefix but
	/// only 8 characters, so it fails, while "091234567" passes.
	/// </summary>
	bool IsPhoneValid()
	{
		string phonePattern = string.Empty;
		
		switch (telecomType)
		{
		case TelecomType.Belverex:
			phonePattern = "097";
			break;
		case TelecomType.Ooredoo:
			phonePattern = "099";
			break;
		case TelecomType.MyTel:
			phonePattern = "096";
			break;
		case TelecomType.MPT:
			phonePattern = "09";
			break;
		}
		
		if(!inputPhoneNum.text.Contains(phonePattern))
		{
			return false;
		}
		
		if(inputPhoneNum.text.Length < 9)
		{
			return false;
		}
		
		return true;

	}
}
