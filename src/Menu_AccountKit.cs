/*
 * Hides the profile panel and opens the phone number box on start, then shows the verified number
 * when PR_Events reports it. It listens only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using AldaRex;

public class Menu_AccountKit : MonoBehaviour {
	public UI_Button btnStart;
	public Text txtPhoneNumber;
	public GameObject objProfile;

	void Start () {
		btnStart.AddEventListener (gameObject, "onStart");
		objProfile.SetActive (false);
	}

	void OnEnable () {
		PR_Events.onPhoneVerified += OnPhoneVerified;
	}

	void OnDisable () {
		PR_Events.onPhoneVerified -= OnPhoneVerified;
	}

	void OnPhoneVerified (string ph_no)
	{
		objProfile.SetActive (true);
		txtPhoneNumber.text = ph_no;
	}

	void onStart ()
	{
		objProfile.SetActive (false);
		Box_PhoneNumber.instance.Show ();
	}
}
