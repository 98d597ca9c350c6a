using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Box for entering a nickname, with toggles to switch the language.
/// </summary>
public class Box_Nickname : HUDBox
{
	public InputField		inputFieldNickname;
	public UI_ToggleButton	btnMyanmar;
	public UI_ToggleButton	btnEnglish;

    // A static reference to the Box_Nickname instance
    // so we can access it from anywhere
    private static Box_Nickname s_Instance = null;

    // This defines a static instance property that
    // attempts to find the object in the
    // scene and returns it to the caller.
    public static Box_Nickname instance
    {
        get 
		{
            if (s_Instance == null) 
			{
                s_Instance = FindObjectOfType(typeof(Box_Nickname)) as Box_Nickname;
               
                if (s_Instance == null)
				{
                    Debug.Log("Could not locate an Box_Nickname object. \n You have to have exactly one Box_Nickname in the scene.");
				}
            }
            return s_Instance;
        }
    }

    // Ensure that the instance is destroyed when the game is stopped in the editor.
    void OnApplicationQuit()
	{
        s_Instance = null;
    }

	protected override void Started ()
	{
		base.Started ();

		btnMyanmar.AddEventListener(gameObject, "onMyanmar", string.Empty);
		btnEnglish.AddEventListener(gameObject, "onEnglish", string.Empty);
	}

	public override void Show ()
	{
		base.Show ();

		// Both toggles are refreshed from the stored language on every Show. A value other than
		// "Myanmar" or "English" leaves both off.
		btnMyanmar.ToggleOnOff(PlayerProfile.Language == "Myanmar");
		btnEnglish.ToggleOnOff(PlayerProfile.Language == "English");
	}

	void onMyanmar()
	{
		Localisation.instance.ChangeLanguage(ELanguage.Myanmar);
	}

	void onEnglish()
	{
		Localisation.instance.ChangeLanguage(ELanguage.English);
	}
	
	protected override void onEnter()
	{
		// The nickname fills placeholder {0} of the localised template. A template using a higher
		// index makes string.Format throw FormatException.
		string messageText = string.Format(Localisation.instance.GetText("ID_Nickname_Entered"),
		                                   inputFieldNickname.text);

		string[] messageToSend = new string[] { messageText };

		Debug.Log("Showing nickname text : " + messageText);

		Hide();
	}
}
