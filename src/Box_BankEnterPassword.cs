/*
 * Checks a typed bank password against the player's stored one and, on a match, swaps this box for
 * the opened-bank box. The stored value is decrypted with a fixed key and compared as plain text.
 * A mismatch only shows a toast and leaves the input as typed.
 */
using UnityEngine;
using UnityEngine.UI;
using NorroVan;

public class Box_BankEnterPassword : HUDBox
{     
    public UI_Button btnEnterBankPassword;
	public InputField inputEnterPassword;
	private GameObject listener;
	
    private static Box_BankEnterPassword s_Instance = null;
    /// <summary>
    /// Found by a scene search on first access and then cached. If none exists, it logs a message
    /// and returns null.
    /// </summary>
    public static Box_BankEnterPassword instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BankEnterPassword)) as Box_BankEnterPassword;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    /// <summary>
    /// Dropping the cached reference on quit makes the next access search the scene again.
    /// </summary>
    void OnApplicationQuit(){
        s_Instance = null;
    }
    
    protected override void Started()
    {
        base.Started();
        btnEnterBankPassword.AddEventListener(gameObject, "onEnterBankPassword");
    }
	
	public void Show(GameObject listener)
	{
		base.Show();
		this.listener = listener;
	}
	
	void onEnterBankPassword()
	{
		string strPassword = NorroVanPlugin.DecryptText("YOUR_32_CHARACTER_ENCRYPTION_KEY", GlobalVariables.Player.bank_password);
		// Exact string comparison of the decrypted password with the input text.
		if(strPassword == inputEnterPassword.text)
		{
			Hide();
			// Cleared only after a match, so the next opening of the box starts with an empty
			// field.
			inputEnterPassword.text = string.Empty;
			Box_BankOpened.instance.Show();
		}
		else 
		{
			ToastBox.instance.Show("ID_IncorrectPassword");	
		}
	}
}
