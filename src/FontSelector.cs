using UnityEngine;
using UnityEngine.UI;
using Lordatec.MMText;

/// <summary>
/// The label component on a UI Text. SetText shows a text: with bLocalise an "ID_..." id is looked
/// up in Localisation (text that is not an id comes back unchanged), and with bConvertMyanmar any
/// Myanmar Unicode in the text is prepared for the game's Myanmar font by MMText, as Localisation
/// does for its own Myanmar column. A localised text is shown again in the new language when the
/// language changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class FontSelector : MonoBehaviour
{
	private Text label;

	private string lastText = string.Empty;
	private bool bLastLocalised;
	private ELanguage lastLanguage = ELanguage.None;
	private bool bLastConverted;

	protected Text Label
	{
		get
		{
			if (label == null)
			{
				label = GetComponent<Text>();
			}
			return label;
		}
	}

	/// <summary>
	/// The shown text; setting it shows the value as it is.
	/// </summary>
	public string Text
	{
		get { return Label.text; }
		set
		{
			bLastLocalised = false;
			lastText = value;
			Label.text = value;
		}
	}

	void OnEnable()
	{
		Messenger<bool>.AddListener("OnLanguageChanged", OnLanguageChanged);
	}

	void OnDisable()
	{
		Messenger<bool>.RemoveListener("OnLanguageChanged", OnLanguageChanged);
	}

	public void SetText(string text, bool bLocalise = true, ELanguage language = ELanguage.None, bool bConvertMyanmar = true)
	{
		lastText = text;
		bLastLocalised = bLocalise;
		lastLanguage = language;
		bLastConverted = bConvertMyanmar;

		string shown = text == null ? string.Empty : text;

		if (bLocalise && Localisation.instance != null && shown != string.Empty)
		{
			shown = Localisation.instance.GetText(shown, language);
		}

		if (bConvertMyanmar && HasMyanmarUnicode(shown))
		{
			shown = MMText.processText(shown, MMText.TEXT_UNICODE, true, false);
		}

		Label.text = shown;
	}

	public void SetText(string text, bool bLocalise, bool bConvertMyanmar)
	{
		SetText(text, bLocalise, ELanguage.None, bConvertMyanmar);
	}

	public void SetColor(Color color)
	{
		Label.color = color;
	}

	private void OnLanguageChanged(bool val)
	{
		if (bLastLocalised)
		{
			SetText(lastText, true, lastLanguage, bLastConverted);
		}
	}

	private static bool HasMyanmarUnicode(string text)
	{
		foreach (char c in text)
		{
			if (c >= 0x1000 && c <= 0x109F)
			{
				return true;
			}
		}
		return false;
	}
}
