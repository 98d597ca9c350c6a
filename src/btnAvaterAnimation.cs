/*
 * Button for one avatar animation, labelled with the key "ID_" plus the enum member's name. On
 * click it sends onAvaterAnimClicked, with the enum's integer value, to the listener given to
 * Initialise.
 */
using UnityEngine;

public class btnAvaterAnimation : MonoBehaviour {

	public UI_Button btnMain;
	public FontSelector txtMessage;

	public AvaterAnimation animType;
	public GameObject listener;

	// Use this for initialization
	void Start () {
		btnMain.AddEventListener( gameObject, "onItemClicked", "onSelectionChanged" );
	}

	public void Initialise( GameObject listener, AvaterAnimation animType )
	{
		this.listener = listener;
		this.animType = animType;

		// AvaterAnimation
		txtMessage.SetText( "ID_" + this.animType.ToString(), true );
	}

	void onItemClicked()
	{
		listener.SendMessage( "onAvaterAnimClicked", (int) animType );
	}

}
