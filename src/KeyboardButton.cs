using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A key of Box_Keyboard. A tap is sent up to the keyboard as KeyboardButtonClicked; character
/// keys show the character of the current language and shift layer.
/// </summary>
public class KeyboardButton : MonoBehaviour
{
	public UI_Button btnKey;
	public KeyboardKeyType keyboardType = KeyboardKeyType.Keys;
	public Text text;

	void Start()
	{
		btnKey.AddEventListener(gameObject, "onKey", "onSelectionChanged");
	}

	/// <summary>
	/// Shows the given character of the given layout; Box_Keyboard appends text.text when the
	/// key is pressed.
	/// </summary>
	public void ApplyText(KeyboardLanguage lang, string newText)
	{
		text.text = newText;
	}

	void onKey()
	{
		SendMessageUpwards("KeyboardButtonClicked", this, SendMessageOptions.DontRequireReceiver);
	}
}
