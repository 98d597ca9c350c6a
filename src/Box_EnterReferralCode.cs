/*
 * Asks the player for a referral code. onEnterCode rejects short input, then sends the trimmed
 * code through PR_Referral.UpdateRefereeCode. callbackRefereeCode decodes the reply, stores the
 * returned player and names who referred them. onDontAsk sets PR_Profile.NeverAddReferee and
 * closes the box.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AldaRex;

public class Box_EnterReferralCode : HUDBox
{
    public InputField inputCode;
    public UI_Button btnEnterCode;
    public UI_Button btnDontAsk;
    private static Box_EnterReferralCode s_Instance=null;
    public static Box_EnterReferralCode instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_EnterReferralCode)) as Box_EnterReferralCode;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
    protected override void Started()
    {
        base.Started();
        btnEnterCode.AddEventListener(this.gameObject,"onEnterCode","onSelectionChanged");
        btnDontAsk.AddEventListener(this.gameObject,"onDontAsk","onSelectionChanged");
    }

    private void onEnterCode()
    {
        // The untrimmed length must be at least 6, so "12345" is rejected. "  123  " passes this
        // check and is trimmed to "123" before sending.
        if(inputCode.text.Length <= 5)
        {
            UI_MessageBox.instance.Show(this.gameObject,"ID_Warning","ID_FieldValidatoion",MessageBoxType.OK,1,true);
            return;
        }
        BusyIndicatorBox.instance.Show();
        PR_Referral.UpdateRefereeCode(inputCode.text.Trim(),callbackRefereeCode);
    }

    private void onDontAsk()
    {
        PR_Profile.NeverAddReferee = true;
        this.Hide();
    }

    protected int callbackRefereeCode(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            // The indicator is hidden in both branches of the error check, before any message
            // appears.
            BusyIndicatorBox.instance.Hide();
            Hashtable responseHashtable = new Hashtable();
            int responseCode = -1;
            try
            {
                // A reply that is not a JSON object makes the cast fail, which the catch below
                // handles. A reply without a "code" key shows no message at all.
                responseHashtable = (Hashtable)MiniJSONL.jsonDecode(www.text);

                if (responseHashtable != null && responseHashtable.ContainsKey("code"))
                {
                    responseCode = PR_Utility.ParseInt(responseHashtable, "code");
                    if (responseCode == 200)
                    {
                        Hashtable returnedPlayer = PR_Utility.ParseHashtable(responseHashtable, "player");
                        Hashtable returnedRefPlayer = PR_Utility.ParseHashtable(responseHashtable, "referee_player");
                        Hashtable returnedRefShop = PR_Utility.ParseHashtable(responseHashtable, "referee_shop");
                        // The profile is updated from the returned player before
                        // GlobalVariables.Player is refreshed from PR_Player.Player.
                        PR_Profile.Player = returnedPlayer.toJson();
                        GlobalVariables.Player = PR_Player.Player;
                        string refPlayerName = PR_Utility.ParseString(returnedRefPlayer,"name");
                        // If the referee player has no name, the referee shop's name is shown
                        // instead.
                        if(string.IsNullOrEmpty(refPlayerName))
                        {
                            refPlayerName = PR_Utility.ParseString(returnedRefShop,"name");
                        }
                        string msgTitle = Localisation.instance.GetText("ID_Successful");
                        string msgBody = string.Format(Localisation.instance.GetText("ID_ReferralCodeSuccessful"),refPlayerName);
                        // Success hides the box. Any non-200 code or exception shows the raw
                        // response text and leaves the box open.
                        UI_MessageBox.instance.Show(null,msgTitle,msgBody,MessageBoxType.OK);
                        this.Hide();
                    }
                    else
                    {
                        UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1);
                    }

                }
            }
            catch (System.Exception)
            {
                UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1);
            }
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK, -1);
        }
        return 0;

    }
}
