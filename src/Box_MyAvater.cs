/*
 * Drives the local player's seat on the in-game HUD. Show loads the player's avatar picture and
 * badge and refreshes the player info. StartTimer and StopTimer run a LeanTween that fills the
 * progress bar, and the chat, emoji and turn methods pop up short-lived animated objects. ShowWon
 * turns the hand stored in the local player's Photon properties into a key count, shows it through
 * Box_BellFound and sends it to the server with AddKeys, whose reply lands in callbackAddKeys. The
 * decision methods stop both this timer and PhotonNetworkManager's. The player refresh event is
 * subscribed only while the script is enabled.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using System;

public class Box_MyAvater : HUDBox
{
	public RectTransform	chipSpawnPoint;
	public Sprite			iconAvater;
	public Sprite			defaultBadge;
	public UI_Image			imgIcon;
	public UI_Image			imgBadge;
	public UI_ProgressBar	progressBar;
	public UI_Button		btnAvater;
	public EmojiAnimator	objEmoji;
	public AnimatedObject	objMyTurn;
	public AnimatedObject	objMainAvaterBox;

	protected int betMoney;
	protected int previousBet;
	protected int keysFound;

	protected Avater avater;
	protected PR_Player player;

	public AnimatedObject	objChatMessage;
	public FontSelector		txtChat;
	public UI_Image			imgSticker;
	public Sprite			placeholderSticker;

    // A static reference to the Box_MyAvater instance
    // so we can access it from anywhere
    private static Box_MyAvater s_Instance = null;

    // This defines a static instance property that
    // attempts to find the object in the
    // scene and returns it to the caller.
    public static Box_MyAvater instance
    {
        get 
		{
            if (s_Instance == null) 
			{
                s_Instance = FindObjectOfType(typeof(Box_MyAvater)) as Box_MyAvater;
               
                if (s_Instance == null)
				{
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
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
	
	/// <summary>
	/// Id of the running progress tween; StopTimer sets it to -1 once the tween is cancelled.
	/// </summary>
	int				uniqueTweenId;
	bool			bBetting;

	/*=======================================================*/
	/* MonoBehaviour Functions */
	/*=======================================================*/

	protected override void Started()
	{
		// Clicking the avatar calls onAvater by name, which opens the emoji box.
		btnAvater.AddEventListener(gameObject, "onAvater", "onSelectionChanged");

		player = GlobalVariables.Player;
	}

	public void Show(Avater avater)
	{
		base.Show();
		// ShowCanvas is called by name 0.5 seconds after base.Show.
		Invoke("ShowCanvas", 0.5f);

		if (canvasGroup == null)
		{ 
			Debug.Log("Somwthing wrong with canvas group!");
		}

		this.avater = avater;
		btnAvater.transform.localScale = new Vector3(1,1,1);
		objEmoji.transform.localScale = Vector3.zero;

		// AssignDefault comes before each LoadImage so the default sprite is already set when the
		// image request starts.
		imgIcon.AssignDefault(iconAvater);
		imgIcon.LoadImage(GlobalVariables.Player.fb_id, true);

		imgBadge.AssignDefault(defaultBadge);
		// The badge URL is read from the badge_url key of the player's key_value_data.
		imgBadge.LoadImage(PR_Utility.ParseString(GlobalVariables.Player.key_value_data, "badge_url"), false);

		InGameHUDMenu.instance.UpdatePlayerInfo();
	}

	public void ShowMainBox()
	{
		objMainAvaterBox.ScaleAndHide(2.0f);
	}

	public void StartTimer(float timer, bool bBetting = false)
	{
		// Betting rounds run one second shorter, so a 15 second timer becomes a 14 second tween.
		if (bBetting)
		{ 
			timer -= 1;
		}

		this.bBetting = bBetting;

		// The value tweens linearly from 0 to 1 over the timer, so the bar shows the fraction of
		// time used up; 7 seconds into a 14 second tween it reads 0.5.
		uniqueTweenId = LeanTween.value(gameObject,  0.0f, 1.0f, timer).setOnUpdate(onProgressUpdate).setEase(LeanTweenType.linear).setOnComplete(onProgressComplete).id;
	}

	void onProgressUpdate(float val)
	{ 
		progressBar.SetAmount(val);
	}

	void onProgressComplete()
	{
	}

	public void StopTimer()
	{
		if (uniqueTweenId != -1)
		{ 
			// LeanTween.cancel on the GameObject cancels every tween on it, not only the one whose
			// id is stored.
			LeanTween.cancel(gameObject);
		}

		uniqueTweenId = -1;

		// The bar is emptied even when no tween was running.
		progressBar.SetAmount(0);
	}

	/*=======================================================*/
	/* Event Listeners  */
	/*=======================================================*/

	private void onAvater()
	{
		Box_Emojis.instance.Show ();
	}

	protected override void OnScriptEnable()
	{
		// Added on enable and removed on disable, so the handler is registered once and does not
		// run while the box is disabled.
		PR_Events.onPlayerRefresh += onPlayerRefresh;
	}
	
	protected override void OnScriptDisable()
	{
		PR_Events.onPlayerRefresh -= onPlayerRefresh;
	}
	
	private void onPlayerRefresh(bool val)
	{
		InGameHUDMenu.instance.UpdatePlayerInfo();
	}

	public void ShowDecisions()
	{
		Debug.Log("Showing Decisions");
	}

	public void HideDecisions()
	{
		Debug.Log("Hiding Decisions");

		// Stops both the network turn timer and this box's progress tween.
		PhotonNetworkManager.instance.StopTimer();
		StopTimer();
	}

	private void InitialiseDecisions()
	{
		// Stores the local Photon user id as the room's last deciding player before the buttons
		// are checked.
		PhotonUtility.SetRoomProperties(PhotonEnums.Room.LastDecidingPlayer, PhotonNetwork.player.UserId);

		Debug.Log("Showing Card Decision");

		CheckButtons();
		// CheckButtons runs now and again two seconds later by name.
		Invoke("CheckButtons", 2);
	}

	private void CheckButtons()
	{
	}

	private void onCheck()
	{
		HideDecisions();
		HideDealerDecisions();
	}

	private void onDraw()
	{
		HideDecisions();
		HideDealerDecisions();
	}

	public void ShowDealerDecisions()
	{
		Debug.Log("Showing Dealer Decisions");
	}

	public void HideDealerDecisions()
	{
		Debug.Log("Hiding Dealer Decisions");

		PhotonNetworkManager.instance.StopTimer();
		StopTimer();
	}

	int callbackUpdateCredits(WWW www)
	{
		if( string.IsNullOrEmpty(www.error) )
		{
			int resultCode = -1;
			Hashtable resultData = PR_Resource.LoadData(www.text, out resultCode);
			
			if (resultCode == 200)//operation successful
			{
			}
			else
			{
				UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK);
			}
		}
		else
		{
			// On a transport error the busy indicator is hidden and the ID_Error and
			// ID_ConnectionError text ids are shown.
			BusyIndicatorBox.instance.Hide();
			
			UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		
		return 0;
	}

	public void ShowChatMessage(string message, string sticker_id, string sticker_url)
	{
		objChatMessage.gameObject.SetActive(true);
		// The bubble is activated and ScaleAndHide is given 4 seconds.
		objChatMessage.ScaleAndHide(4.0f);

		// A null or empty sticker_url means a text message. Otherwise the text is cleared and the
		// sticker image is loaded over the placeholder.
		if (string.IsNullOrEmpty(sticker_url))
		{
			// Text detected as Zawgyi-encoded Myanmar is converted to Unicode before display.
			if (PR_CodeConverter.DetectEncoding(message) == PR_CodeConverter.MyanmarFontType.Zawgyi)
			{
				message = PR_CodeConverter.ConvertZawgyiToUnicode(message);
			}

			txtChat.SetText(message, false);
			imgSticker.gameObject.SetActive(false);
		}
		else
		{
			txtChat.SetText(string.Empty, false);
			imgSticker.gameObject.SetActive(true);

			imgSticker.AssignDefault(placeholderSticker);
			imgSticker.LoadImage(sticker_url, false);
		}
	}

	public void ShowEmoji(int type)
	{
		// The int is cast straight to Emoji, so callers pass the enum's numeric value.
		Emoji emoji = (Emoji)type;

		objEmoji.Play(emoji);
	}

	public void ShowMyTurn()
	{
		objMyTurn.ScaleAndHide(2.0f);
	}

	public void ShowWon()
	{
		// Adds 1 to the rank_points custom data field on every win, before the hand is checked.
		PR_PlayerBase.AddCustomDataField("rank_points", 1);

		string handType = PhotonUtility.GetPlayerProperties<string>(PhotonNetwork.player, PhotonEnums.Player.HandValue);
		HandValue hand = HandValue.HighCard;

		try
		{
			// Enum.Parse ignores case here. A null or unknown string throws and is caught, which
			// leaves hand at HighCard.
			hand = (HandValue)(System.Enum.Parse(typeof(HandValue), handType, true));
		}
		catch(Exception)
		{
		}

		keysFound = 0;

		// The ladder is read top to bottom, and the first threshold the hand meets sets the count,
		// from 7 down to 1. A hand that meets none leaves keysFound at 0, and then no bell is
		// shown and nothing is sent.
		if (hand >= HandValue.StraightFlush)
		{
			keysFound = 7;
		}
		else if (hand >= HandValue.ThreeOfAKind)
		{
			keysFound = 6;
		}
		else if (hand >= HandValue.Flush)
		{
			keysFound = 5;
		}
		else if (hand >= HandValue.Straight)
		{
			keysFound = 4;
		}
		else if (hand >= HandValue.TwoPair)
		{
			keysFound = 3;
		}
		else if (hand >= HandValue.Pair)
		{
			keysFound = 2;
		}
		else if (hand >= HandValue.HighCard)
		{
			keysFound = 1;
		}

		if (keysFound > 0)
		{ 
			Box_BellFound.instance.Show(keysFound);
			// The hand name and game type are sent with the count; callbackAddKeys handles the
			// reply.
			PR_PlayerBase.AddKeys(keysFound, hand.ToString(), GlobalVariables.gameType.ToString(), callbackAddKeys);
		}

		// The win sound plays whether or not any keys were found.
		SoundManager.instance.PlaySFX(SFXType.SFX_Won, Vector3.zero);
	}

	protected int callbackAddKeys(WWW www)
	{
		// Only a completed request hides the busy indicator; on a transport error this returns 0
		// with nothing shown.
		if( string.IsNullOrEmpty(www.error) )
		{
			BusyIndicatorBox.instance.Hide();
			int resultCode = -1;
			Hashtable resultData = PR_Resource.LoadData(www.text, out resultCode);
			
			if (resultCode == 200)//operation successful
			{
				// Logs the keysFound field as it stands when the reply arrives.
				Debug.Log("Keys found : " + keysFound);
			}
			else
			{
				UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK);
			}
		}

		return 0;
	}
}
