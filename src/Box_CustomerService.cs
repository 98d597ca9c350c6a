/*
 * Presents a customer-service panel whose buttons open the rules box, a Facebook page, a Facebook
 * chat and up to three phone calls. Show pulls a list of strings from the configuration manager
 * and reveals one button per entry after the rules button, which is always shown. The click
 * handlers then read that same list by position, so entries 0 and 1 are Facebook identifiers and
 * entries 2 to 4 are phone numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRex;

public class Box_CustomerService : HUDBox
{
	public UI_Button[] btnCustomerServices;

	private string[] phoneNumbers = new string[3];
	private static	Box_CustomerService		s_Instance	= null;
	private List<string> numberLists = new List<string>();
	
	/// <summary>
	/// Lazily finds the single scene instance and caches it; when none exists it logs and returns
	/// null.
	/// </summary>
	public static Box_CustomerService instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_CustomerService) ) as Box_CustomerService;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Clears the cached reference so a later lookup searches the scene again.
	/// </summary>
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override protected void Started()
	{
		// Handlers are bound by method-name strings, so renaming a handler breaks its button
		// without any compile error.
		btnCustomerServices[0].AddEventListener(gameObject, "onGameRules", "onSelectionChanged");
		btnCustomerServices[1].AddEventListener(gameObject, "onFacebookPage", "onSelectionChanged");
		btnCustomerServices[2].AddEventListener(gameObject, "onFacebookChat", "onSelectionChanged");
		btnCustomerServices[3].AddEventListener(gameObject, "onCallPhone01", "onSelectionChanged");
		btnCustomerServices[4].AddEventListener(gameObject, "onCallPhone02", "onSelectionChanged");
		btnCustomerServices[5].AddEventListener(gameObject, "onCallPhone03", "onSelectionChanged");
	}

	public override void Show()
	{
		base.Show ();
		numberLists = MyConfigurationsManager.instance.GetCustomerServiceNumbers ();
		foreach(UI_Button btn in btnCustomerServices)
		{
			btn.gameObject.SetActive (false);	
		}
		// index starts at 1 because button 0 is the rules button; with four entries, buttons 0 to
		// 4 are shown and button 5 stays hidden.
		int index = 1;
		int phoneIndex = 0;
		btnCustomerServices [0].gameObject.SetActive (true);
		foreach(string number in numberLists)
		{
			btnCustomerServices [index].gameObject.SetActive (true);
			// Only buttons 3 to 5 are phone buttons, so only their labels get the number text.
			if (index > 2) {
				phoneNumbers [phoneIndex] = number;
				btnCustomerServices [index].SetText (number, false, ELanguage.English, false);
				phoneIndex++;
			}
			index++;
		}
	}

	void onGameRules()
	{
		Hide ();
		Box_ShowRules.instance.Show ();
	}

	void onFacebookPage()
	{
		Application.OpenURL("fb://page/" + numberLists[0]);
	}

	void onFacebookChat()
	{
		Application.OpenURL("fb://messaging/" + numberLists[1]);
	}

	void onCallPhone01()
	{
		PR_NativeWrapper.CallPhone(numberLists[2], true);
	}

	void onCallPhone02()
	{
		PR_NativeWrapper.CallPhone(numberLists[3], true);
	}

	void onCallPhone03()
	{
		PR_NativeWrapper.CallPhone(numberLists[4], true);
	}
}
