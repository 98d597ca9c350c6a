/*
 * A shared message box that shows a title and a description and chooses which buttons appear. It
 * reports OK or cancel back to a listener object through SendMessage, passing the code given when
 * it was shown. A Show call made while the box is active is dropped.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class UI_MessageBox : HUDBox
{
	#region Singleton
    static UI_MessageBox s_Instance = null;

    public static UI_MessageBox instance
    {
        get
        {
            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(UI_MessageBox)) as UI_MessageBox;
                if (s_Instance == null)
                    Debug.Log("Could not locate an UI_MessageBox object. \n You have to have exactly one UI_MessageBox in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    public FontSelector txtTitle;
	public FontSelector txtDescription;
	public FontSelector txtOK;
	public FontSelector txtCancel;
	GameObject listener;

	/// <summary>
	/// The code for a box that only informs: no listener acts on it.
	/// </summary>
	public const int OnFinishChoose = -1;

	int returnedCode;

	public void Show( GameObject listener, string strTitle, string strDescription, MessageBoxType type = MessageBoxType.OK, int returnedCode = -1, bool bTranslate = false)
	{
		// bActive only becomes true 0.5 seconds after showing. A second call within that window
		// gets through and replaces the first box's text, listener and code.
		if (bActive) return;

        Show();

		Debug.Log ("Showing Message box");

		this.listener = listener;

		this.returnedCode = returnedCode;
		// A description that parses as JSON is replaced by its message field. Plain text fails to
		// parse and is kept as it is.
		try{
			JObject p = JObject.Parse(strDescription);
			strDescription = PR_Utility.ParseString(p, "message");
		}catch( Exception){

		}
		// bTranslate applies to both the title and the description.
		txtTitle.SetText(strTitle, bTranslate);
		txtDescription.SetText(strDescription, bTranslate);

		// OK shows only the enter button and NO_BUTTONS shows neither; any other type shows both.
		if (type == MessageBoxType.OK)
        {
			btnBack.gameObject.SetActive(false);
            btnEnter.gameObject.SetActive(true);
		} else if( type == MessageBoxType.NO_BUTTONS)
        {
            btnBack.gameObject.SetActive(false);
            btnEnter.gameObject.SetActive(false);
        }
		else{
			btnBack.gameObject.SetActive(true);
            btnEnter.gameObject.SetActive(true);
        }
	}


    public override void Hide()
    {
        base.Hide();
    }


    public void SetButtonTitles(string strOK, string strCancel)
	{
	}

	protected override void onEnter() {
        base.onEnter();

        // Hide does not clear bActive until its fade ends, so a Show called from the listener's
        // handler is dropped.
        Hide();

        if (listener) {
            listener.SendMessage("onMessageBoxOKClicked", returnedCode, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void onBack()
    {
        base.onBack();

        Hide();

        if (listener)
        {
            // Cancel sends onMessageBoxCancelledClicked with the same code. A listener without
            // that method is ignored.
            listener.SendMessage("onMessageBoxCancelledClicked", returnedCode, SendMessageOptions.DontRequireReceiver);
        }
    }
}
