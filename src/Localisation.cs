/*
 * Loads localised strings from three JSON text assets into one ID-keyed table and answers text
 * lookups in the current or a given language. Awake first chooses the language, from the saved
 * profile or, when none is saved, from the network country code, then fills the table. Changing
 * the language saves its name to the profile and broadcasts OnLanguageChanged so listeners can
 * refresh; the first broadcast follows 0.2 s after startup.
 */
using System.Collections;
using UnityEngine;
using System;
using Lordatec.MMText;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Localisation : MonoBehaviour
{
	static Localisation s_Instance	=	null;

	// Text Assets
	public TextAsset	LanguageConfig;
	public TextAsset	AldaRexConfig;
	public TextAsset	MultiplayerGamesConfig;

	// The current language setting.
	protected ELanguage									curLanguage;
	/// <summary>
	/// Maps each row ID string to its LanguageText; filled only by SetupLanguage.
	/// </summary>
	protected Hashtable									stringIDMap = new Hashtable();

	/// <summary>
	/// When true, each row's Myanmar text is converted by MMText and the raw text is kept in
	/// MyanmarOriginal.
	/// </summary>
	public bool bUseUnicode = true;

	//*********************************************************************
	//*						PUBLIC STATIC METHODS
	//*********************************************************************

	public static Localisation instance
	{
		get
		{
			if ( s_Instance == null )
			{
				// Unlike the loading bars, a failed search here logs nothing and returns null.
				s_Instance	=	FindObjectOfType( typeof( Localisation )) as Localisation;
			}
			return s_Instance;
		}
	}

	private void OnApplicationQuit ()
	{
		s_Instance	=	null;
	}

	//*********************************************
	//						PUBLIC GET/SET METHODS
	//*********************************************

	public ELanguage	Language
	{
		get { return curLanguage; }
		set { curLanguage = value; }
	}

	//*********************************************
	//						MONOBEHAVIOUR METHODS
	//*********************************************

	void Awake ()
	{	SetLanguage();

		SetupLanguages();
	}

	public void SetLanguage()
	{
		// An empty saved language means first run: Myanmar for country code mm, English otherwise,
		// and the choice is saved.
		if (PlayerProfile.Language == String.Empty) 
		{
			string NetworkCountry = PR_NativeWrapper.NetworkCountryISO;
			if (NetworkCountry == "mm") 
			{
				Language = ELanguage.Myanmar;
				PlayerProfile.Language = ELanguage.Myanmar.ToString();
			}
			else 
			{
				Language = ELanguage.English;
				PlayerProfile.Language = ELanguage.English.ToString();
			}
		} 
		else 
		{
			// Saved names match ELanguage.ToString output; an unknown name leaves Language at its
			// current value.
			switch(PlayerProfile.Language)
			{
			case "English":
				Language = ELanguage.English;
				break;
			
			case "Myanmar":
				Language = ELanguage.Myanmar;
				break;
			
			case "Chinese":
				Language = ELanguage.Chinese;
				break;
			
			case "Thailand":
				Language = ELanguage.Thailand;
				break;
			
			case "Malaysia":
				Language = ELanguage.Malaysia;
				break;
			}
		}

		// ChangeLanguage runs 0.2 s later, which re-saves the name and raises OnLanguageChanged.
		Invoke("ChangeLanguageAgain", 0.2f);
	}

	void ChangeLanguageAgain()
	{
		ChangeLanguage(Language);
	}

	void SetLocalLanguage ()
	{
		string	NetworkCountry = PR_NativeWrapper.NetworkCountryISO;
		if ( NetworkCountry == "mm" )
		{
			Language = ELanguage.Myanmar;
			PlayerProfile.Language	=	ELanguage.Myanmar.ToString();
		}
		else
		{
			Language = ELanguage.English;
			PlayerProfile.Language	=	ELanguage.English.ToString();
		}
	}

	public string  GetText(string textID)
	{
		return GetLocalisedText(textID.ToString(), ELanguage.None);
	}

	public string  GetText(string textID, ELanguage language)
	{
		return GetLocalisedText(textID.ToString(), language);
	}

	public void ChangeLanguage(ELanguage language)
	{
		Language = language;
		// The enum name stored here is what SetLanguage's switch reads back, e.g. "Myanmar".
		PlayerProfile.Language = language.ToString();

		Messenger<bool>.Invoke("OnLanguageChanged", true);
	}

	public void SetupLanguages ()
	{
		try
		{
			stringIDMap.Clear();

			// Assets load in this order, so for an ID present in more than one, the earliest
			// asset's row wins. An exception, such as an unassigned asset, stops the remaining
			// loads and is swallowed.
			SetupLanguage(LanguageConfig.text);
            SetupLanguage(AldaRexConfig.text);
            SetupLanguage(MultiplayerGamesConfig.text);
        }
		catch (Exception)
		{
			
		}
	}
	//*********************************************
	//						PRIVATE METHODS
	//*********************************************

	private void SetupLanguage (string dataString)
	{
		if(dataString == null)
		{
			Debug.LogWarning("TextAsset Doesn't exist");
			return;
		}

		JObject	subJsonObject	=	new JObject();
		try
		{
			// On malformed JSON the message is logged and the empty object is kept.
			subJsonObject	=	JObject.Parse(dataString);
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
		
		JArray	itemArray	=	new JArray();

        // Rows are expected in an array under the Sheet1 key.
        itemArray	=	PR_Utility.ParseArray(subJsonObject, "Sheet1");

		foreach ( JObject subItemObject  in  itemArray )
		{
			string	ID = string.Empty;
			// Each row needs an ID field; a row without one throws, ending this asset's load and
			// any assets after it.
			ID	=	subItemObject["ID"].ToString();

			LanguageText newText	=	new LanguageText();
			newText.SetData(subItemObject);

			if(bUseUnicode)
			{
				// The unconverted Myanmar text is saved before MMText rewrites the Myanmar field.
				newText.MyanmarOriginal = newText.Myanmar;
				newText.Myanmar = MMText.processText(newText.Myanmar, 1, true, false);
			}

			// Duplicates are warned about and skipped, keeping the first row.
			if ( stringIDMap.Contains( ID ) )
			{
				Debug.LogWarning( ID + " already in the list" );
			}
			else
			{
				stringIDMap.Add( ID, newText );
			}
		}
	}

	/// <summary>
	/// Gets the localised text, or the key itself if the localised text string does not exist.
	/// </summary>
	/// <returns>The localised text.</returns>
	/// <param name="key">Key.</param>
	private string  GetLocalisedText ( string key, ELanguage newLanguage )
	{
		LanguageText	textItem	=	null;

		// by default the key string is the text string
		string ret = key;

		if ( stringIDMap == null )
		{
			return ret;
		}

		// Unknown keys return the key itself, so missing translations show their IDs.
		if ( stringIDMap.ContainsKey(key) )
			textItem	=	(LanguageText)stringIDMap[key];
		else
			return ret;

		if ( textItem == null )
		{
			Debug.LogWarning( string.Format("ID with {0} currently not existed in the list", key ) );
			return ret;
		}

		// ELanguage.None means use the current Language. A language without a case, such as
		// Chinese, leaves the key as the result.
		if ( newLanguage == ELanguage.None )
		{
			switch ( Language )
			{
				case ELanguage.English:
					ret = textItem.English.ToString();
					break;
				case ELanguage.MyanmarOriginal:
					ret = textItem.MyanmarOriginal.ToString();
					break;
				case ELanguage.Myanmar:
					ret = textItem.Myanmar.ToString();
					break;
				case ELanguage.Myanmar_Zawgyi:
					ret = textItem.Myanmar_Zawgyi.ToString();
					break;
				case ELanguage.Thailand:
					ret = textItem.Thailand.ToString();
					break;
				case ELanguage.Malaysia:
					ret = textItem.Malaysia.ToString();
					break;
			}
		}
		else
		{
			switch ( newLanguage )
			{
				case ELanguage.English:
					ret = textItem.English.ToString();
					break;
				case ELanguage.MyanmarOriginal:
					ret = textItem.MyanmarOriginal.ToString();
					break;
				case ELanguage.Myanmar:
					ret = textItem.Myanmar.ToString();
					break;
				case ELanguage.Myanmar_Zawgyi:
					ret = textItem.Myanmar_Zawgyi.ToString();
					break;
				case ELanguage.Thailand:
					ret = textItem.Thailand.ToString();
					break;
				case ELanguage.Malaysia:
					ret = textItem.Malaysia.ToString();
					break;
			}
		}

		return ret;
	}
}
