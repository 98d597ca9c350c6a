/*
 * Sets the player's bank password. Input of at least six characters is encrypted with a fixed key
 * and sent to the server, with a busy indicator shown until the reply arrives. A 200 return code
 * hides this box and opens the enter-password box, handing on the listener given to Show. Any
 * other outcome shows an error message box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using NorroVan;
using AldaRex;

public class Box_BankSetPassword : HUDBox
{     
	public InputField inputSetPassword;
    public UI_Button btnSetBankPassword;
	
	private GameObject listener;
	
    private static Box_BankSetPassword s_Instance = null;
    public static Box_BankSetPassword instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BankSetPassword)) as Box_BankSetPassword;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }
    
    protected override void Started()
    {
        base.Started();
        btnSetBankPassword.AddEventListener(gameObject, "onSetBankPassword");
    }
	
	public void Show(GameObject listener)
	{
		base.Show();
		this.listener = listener;
	}
	
	void onSetBankPassword()
	{
		// Only the character count is checked, so any six characters pass. Shorter input stops
		// here, before any request is sent.
		if(inputSetPassword.text.Length < 6)
		{
			ToastBox.instance.Show("ID_SixDigitNeeded");
			return;
		}
		
		BusyIndicatorBox.instance.ShowWithoutBackground();
		string strPassword = NorroVanPlugin.EncryptText("YOUR_32_CHARACTER_ENCRYPTION_KEY", inputSetPassword.text);
		PR_Player.SetBankPassword(strPassword, callbackSetPassword);
		// Cleared right after the request is sent, so the field is empty whether the request later
		// succeeds or fails.
		inputSetPassword.text = string.Empty;
	}
	
	protected int callbackSetPassword(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int returnCode = -1;
            Hashtable data = PR_Resource.LoadData(www.text, out returnCode);

            if (returnCode == 200)
            {
				Hide();
				Box_BankEnterPassword.instance.Show(listener);
            }
            else
            {
                UI_MessageBox.instance.Show(null, "ID_Error", www.text, MessageBoxType.OK, -1, true);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK);
        }

        return 0;
    }
}
