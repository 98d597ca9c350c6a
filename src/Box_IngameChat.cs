/*
 * Runs the chat panel of a Photon room. It loads recent history from the server once, sends text
 * and stickers to every player over an RPC, and adds incoming RPC messages to the chat list. Typed
 * text goes out through the end-edit listener, which copies the field into curChatMessage and
 * calls onSubmit; onInputSubmit then filters bad words and passes clean text to onSend. onSend
 * both broadcasts the message and stores it with PR_ChatMessage.Create. It then clears the input
 * and shows the message over the player's own avatar.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine.UI;

public class Box_IngameChat : BottomTabBox
{
    protected static Box_IngameChat s_Instance = null;

    public UI_Button btnSubmit;
    public UI_Button btnSticker;
    public UI_UnityInputField inputField;

    public Adapter_OSAChat adapterChat;

    public PhotonView photonView;

    protected bool bHistroyRetrieved = false;
    protected bool bChatFirstTimeReceived = false;
    /// <summary>
    /// Set after the first history reply with response code 200; from then on RetrieveHistory sends
    /// no more requests.
    /// </summary>
    private bool bHistoryReceived = false;

    public ChatItem chatItem01;
    public ChatItem chatItem02;
    public ChatItem chatItem01Sticker;
    public ChatItem chatItem02Sticker;

    /// <summary>
    /// The message waiting to be sent. Only OnEditFinished fills it and onSend clears it;
    /// onInputSubmit does nothing while it is empty.
    /// </summary>
    protected string curChatMessage= string.Empty;

    protected bool bCanSendSticker = true;

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings

    public static Box_IngameChat instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_IngameChat)) as Box_IngameChat;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    protected override void Started()
    {
        inputField.AddEventListener(gameObject, "onInputSelected", "onInputSubmit");
        btnSubmit.AddEventListener(gameObject, "onSubmit", "onSelectionChanged");
        btnSticker.AddEventListener(gameObject, "onSticker", "onSelectionChanged");

        // Every end of editing, including leaving the field, runs LockInput and may submit the
        // current text.
        inputField.onEndEdit.AddListener((x => LockInput(inputField)));
    }

    public override void Show()
    {
        base.Show();
        bCanSendSticker = true;
        RetrieveHistory();
    }

    #endregion

    #region Event Handling
    private void LockInput(InputField input)
    {
        UnityEngine.Debug.Log("Editing ended : " + input.text);
        OnEditFinished();
    }

    void OnEditFinished()
    {
        if (inputField.text != string.Empty)
        {
            string _message = inputField.text;
            curChatMessage = _message;
            onSubmit();
        }
    }

    public void ClearHistory()
    {
        adapterChat.ResetItems(new List<PR_ChatMessage>());
    }

    public void RetrieveHistory()
    {
        if (!bHistoryReceived)
        {
            PR_ChatMessage.GetChatHistroy(PR_Profile.Locale, GlobalVariables.gameType.ToString(), PhotonNetwork.room.Name.ToLower(), 0, 20, callbackChatHistroy);
        }
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();
        Messenger<StickerItem>.AddListener("StickerSelected", OnStickerSelected);
    }
    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();      
        Messenger<StickerItem>.RemoveListener("StickerSelected", OnStickerSelected);
    }

    void onSubmit()
    {
        onInputSubmit(inputField);
    }

    void onSticker()
    {
        Box_Stickers.instance.Show();
    }

    void OnStickerSelected(StickerItem stickerItem)
    {
        if (!bActive)
            return;

        Box_Stickers.instance.Hide();

        // The word sticker is sent as the message text, and the sticker id and its icon_url_300
        // image fill the sticker fields.
        onSend("sticker", stickerItem.sticker.my_id, stickerItem.sticker.images.ParseString("icon_url_300"));
        bCanSendSticker = false;
        // Invoke finds ResetSendSticker by name, so bCanSendSticker returns to true 10 seconds
        // later; Show also resets it.
        Invoke("ResetSendSticker", 10f);

    }

    void ResetSendSticker()
    {
        bCanSendSticker = true;
    }

    void onInputSubmit(UI_UnityInputField inputField)
    {
        if (curChatMessage != string.Empty)
        {
            int validationLevel = 0;
            string _message = WordUtility.ReplaceBadWords(curChatMessage, out validationLevel);
            // Level 3 or higher bans the player and shows a box with code -9, whose OK quits the
            // application; levels 1 and 2 only warn. Both cases log the unfiltered text through
            // PR_ChatMessage.Create, with banned and private in place of the game type and room.
            // They then return without sending, so curChatMessage and the input field keep the
            // text.
            if (validationLevel >= 3)
            {
                PR_Player.BanPlayer("ID_BannedReason_BadWords");
                UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_BadWordLevel02", MessageBoxType.OK, -9, true);
                PR_ChatMessage.Create(PR_Profile.Locale, "banned", "private", 
                    curChatMessage, string.Empty, string.Empty);
                return;
            }
            else if (validationLevel >= 1)
            {
                UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_BadWordLevel01", MessageBoxType.OK, -1, true);
                PR_ChatMessage.Create(PR_Profile.Locale, "banned", "private", 
                    curChatMessage, string.Empty, string.Empty);
                return;
            }

            // Only a level below 1 reaches this point, and the filtered text is sent along with
            // the player's badge_url.
            onSend(_message, string.Empty, string.Empty, GlobalVariables.Player.key_value_data.ParseString("badge_url"));
        }
    }


    #endregion

    #region Events
    private void onMessageBoxOKClicked(int returnedCode)
    {
        if (returnedCode == -9)
        {
            Application.Quit();
        }
    }
    #endregion

    #region Photon Netowrk
    public void onSend(string message, string sticker_id = "", string sticker_url = "", string badge_url = "")
    {
        // An empty message, a missing PhotonView or no current room skips the send entirely and
        // leaves the input untouched.
        if(!string.IsNullOrEmpty(message) && photonView != null && PhotonNetwork.room != null)
        {
            // Unicode text is converted to Zawgyi before both the broadcast and the stored copy,
            // so every receiver and the history get the same encoding.
            if (PR_CodeConverter.DetectEncoding(message) == PR_CodeConverter.Encoding.Unicode)
                message = PR_CodeConverter.ConvertUnicodeToZawgyi(message);

            // The argument order player, sticker_url, badge_url, message must match the parameters
            // of SendMessageRPC. PhotonTargets.All includes the sender, so the sender's own list
            // also receives the message through the RPC.
            photonView.RPC(PhotonEnums.RPC.SendMessageRPC, PhotonTargets.All, new object[] { PhotonNetwork.player, sticker_url, badge_url, message });
            PR_ChatMessage.Create(PR_Profile.Locale, GlobalVariables.gameType.ToString(),  PhotonNetwork.room.Name.ToLower(), message, sticker_id, sticker_url);

            inputField.text = string.Empty;
            curChatMessage = string.Empty;
            AvaterManager.instance.myAvater.ShowChatMessage(message, sticker_id, sticker_url, false);
            Box_MyAvater.instance.ShowChatMessage(message, sticker_id, sticker_url);
            Box_BottomBar.instance.GoBackToMain();
        }
    }

    [PunRPC]
    protected virtual void SendMessageRPC(PhotonPlayer player, string sticker_url, string badge_url, string message)
    {
        // The sender's identity comes from the Photon player properties, and messages are dropped
        // when PR_User.IsBlocked is true for that user id.
        string userID = PhotonUtility.GetPlayerProperties<string>(player, PhotonEnums.Player.UserID);
        string playerID = PhotonUtility.GetPlayerProperties<string>(player, PhotonEnums.Player.PlayerID);

        if (!PR_User.IsBlocked(userID))
        {
            PR_ChatMessage chat = new PR_ChatMessage();
            chat.player_id = playerID;
            chat.player_name = player.NickName;
            chat.sticker_url = sticker_url;
            chat.message = message;
            chat.created_at = System.DateTime.Now;
            chat.updated_at = System.DateTime.Now;

            adapterChat.AddItem(chat);
            adapterChat.ScrollToLast();

        }
    }

    protected int callbackChatHistroy(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            JArray collection = PR_Resource.LoadJDataArray(www.text, out responseCode);
            if (responseCode == 200)
            {
                bHistoryReceived = true;
                bChatFirstTimeReceived = true;
                List<PR_ChatMessage> chatList = new List<PR_ChatMessage>();
                foreach (JObject jMessage in collection)
                {
                    PR_ChatMessage chat = new PR_ChatMessage(jMessage);
                    chatList.Add(chat);
                }
                // History is sorted with SortByDateHelper before CreateItems fills the list, and
                // the view then scrolls to the last item.
                chatList.Sort(new SortByDateHelper());

                adapterChat.CreateItems(chatList);

                adapterChat.ScrollToLast();
            }
        }
        else
        {
            // Transport errors are only logged, and only outside release builds; a non-200 reply
            // is ignored, so RetrieveHistory asks again on the next Show.
            if (!PR_Config.bReleaseVersion)
             UnityEngine.Debug.Log(www.error);
        }
        return 0;
    }
    #endregion
}
