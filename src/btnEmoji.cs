/*
 * Emoji picker button that shows the given sprite. When clicked, it sends onEmojiClicked with the
 * emoji's integer value to the listener set by Initialise, which must run before any click.
 */
using UnityEngine;

public class btnEmoji : MonoBehaviour 
{

	public UI_Button btnMain;
	public UnityEngine.UI.Image image;

	public Emoji		emojiType;
	public GameObject	listener;

	// Use this for initialization
	void Start () 
	{
		btnMain.AddEventListener( gameObject, "onEmojiClicked", "onSelectionChanged" );	
	}

	public void Initialise( GameObject listener, Emoji emojiType, Sprite sprite )
	{
		this.listener	= listener;
		this.emojiType	= emojiType;

		image.sprite = sprite;
	}

	void onEmojiClicked()
	{
		listener.SendMessage( "onEmojiClicked", (int) emojiType );
	}
}
