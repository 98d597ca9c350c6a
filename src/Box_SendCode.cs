/*
 * Lets the player text an unlock code to a phone number. Show(string) stores the code. The send
 * button calls onSend, which hides the box and passes the number typed in inputPhoneNum, plus a
 * message ending in the code, to PR_NativeWrapper.SendSMS.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class Box_SendCode : HUDBox {
	#region Singleton
	private static Box_SendCode s_Instance = null;
	public static Box_SendCode instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_SendCode ) ) as Box_SendCode;
				
				// Object not found.
				if( s_Instance == null )
				{
					Debug.Log( "Could not locate an Box_SendCode object. \n You have to have exactly one Box_SendCode in the scene." );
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
	
	public InputField inputPhoneNum;
	public UI_Button btnSend;

	/// <summary>
	/// Set only by Show(string). If the box is opened another way the field stays null, and the
	/// concatenation in onSend then adds nothing after the message.
	/// </summary>
	string unlockCode;

	protected override void Started()
	{
		base.Started();

		// The listener refers to onSend by name, so the method name must stay in step with this
		// string.
		btnSend.AddEventListener(gameObject, "onSend", "onSelectionChanged");
	}

	public void Show(string unlockCode)
	{
		base.Show();

		this.unlockCode = unlockCode;
	}

	void onSend()
	{
		Hide();

		string text = "I am sending you a free Children Village education game code for your kids. Let your kid play this game be a smarter one!\n\n" + unlockCode;
		PR_NativeWrapper.SendSMS(inputPhoneNum.text, text);
	}
}
