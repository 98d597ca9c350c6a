/*
 * Button for one in-game gift, separate from AldaRex.btnGift. It shows a coin or gem amount and an
 * icon loaded from the gift's images. On click it sends the gift object itself to the listener's
 * onGiftClicked.
 */
using UnityEngine;

public class btnGift : MonoBehaviour 
{

	public UI_Button btnMain;
	public UI_Image imgIcon;
	public Sprite defaultSprite;

	public FontSelector txtAmount;

	public GameObject objCoin;
	public GameObject objGem;

	public AldaRex.PR_IngameGift ingameGift;
	public GameObject listener;

	// Use this for initialization
	void Start () 
	{
		btnMain.AddEventListener( gameObject, "onGiftClicked", "onSelectionChanged" );
	}

	public void Initialise( GameObject listener, AldaRex.PR_IngameGift ingameGift )
	{
		objCoin.SetActive( false );
		objGem.SetActive( false );

		// Credits take priority when positive; otherwise gems are shown, so credits 0 and gems 50
		// display the gem icon with "50".
		if( ingameGift.credits > 0 )
		{
			objCoin.SetActive( true );
			txtAmount.SetText(ingameGift.credits.ToString(), true);
		}
		else
		{
			objGem.SetActive( true );
			txtAmount.SetText(ingameGift.gems.ToString(), true);
		}
		
		this.listener = listener;
		this.ingameGift = ingameGift;

		imgIcon.AssignDefault( defaultSprite );
		imgIcon.LoadImage( AldaRex.PR_Utility.ParseString( ingameGift.images, "icon_url_100", false ) );
	}

	void onGiftClicked()
	{
		listener.SendMessage( "onGiftClicked", ingameGift );
	}
}
