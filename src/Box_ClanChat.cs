/*
 * Runs the clan chat window. Show returns early when the player has no clan; otherwise it sets the
 * title to the clan name and requests the clan's messages. callbackItems parses, sorts and loads
 * them into the chat adapter. Text and sticker sends go through onSendClanMessage, which posts to
 * the server and appends a local copy at once, without waiting for the reply. Sticker picks arrive
 * through the Messenger while the script is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using Newtonsoft.Json.Linq;

public class Box_ClanChat : HUDBox
{
    private static Box_ClanChat s_Instance = null;

    /// <summary>
    /// Set once Show gets past the clan check and has requested messages.
    /// </summary>
    private bool bInitialised = false;

    public UI_Button btnSubmit;
    public UI_Button btnSticker;

    public UI_UnityInputField inputField;

    public FontSelector txtTitle;
    public Adapter_OSAChat adapterChat;

    private PR_Player playerTo;

    private int itemCount = 0;

    public ChatItem chatItem01;
    public ChatItem chatItem02;

    public ChatItem chatItem01Sticker;
    public ChatItem chatItem02Sticker;

    List<string> player_to_ids = new List<string>();

    /// <summary>
    /// Reset to true on each Show and set false for the delay after a sticker send.
    /// </summary>
    protected bool bCanSendSticker = true;

    public static Box_ClanChat instance
    { get {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_ClanChat)) as Box_ClanChat;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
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
        btnSticker.AddEventListener(gameObject, "onSticker", "onSelectionChanged");;
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();

        // Added on enable and removed on disable, so stickers picked while disabled are not
        // handled here.
        Messenger<StickerItem>.AddListener("StickerSelected", OnStickerSelected);
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();

        Messenger<StickerItem>.RemoveListener("StickerSelected", OnStickerSelected);
    }

    public override void Show()
    {
        base.Show();

        bCanSendSticker = true;

        //to check player's clan status
        if (GlobalVariables.Player.clan_id == string.Empty)
        {
            ToastBox.instance.Show("ID_PlayerDontHaveClanYet", false);
            return;
        }

        lstData.Clear();

        PR_Clan myClan = new PR_Clan(GlobalVariables.Player.clan_info);
        txtTitle.SetText(myClan.name);

        // The reply is handled asynchronously in callbackItems.
        PR_Clan.GetClanMessages(callbackItems);

        bInitialised = true;
    }

    protected override void onBack()
    {
        Hide();

        // Returns to the chat list when that was the previous menu, resetting lastMenu so later
        // backs go to the clan box.
        if (GlobalVariables.lastMenu == MenuType.ChatListMenu)
        {
            GlobalVariables.lastMenu = MenuType.None;
            Box_ChatList.instance.Show();
        }
        else
            Box_MyClan.instance.Show();
    }

    protected virtual void onSubmit()
    {
        if (inputField.text != string.Empty)
        {
            // Attaches the player's badge URL from key_value_data; empty input only shows a toast.
            onSendClanMessage(inputField.text, string.Empty, string.Empty, PR_Utility.ParseString(GlobalVariables.Player.key_value_data, "badge_url",false));
        }
        else
        {
            ToastBox.instance.Show("ID_YouNeedToTypeSomething", true);
        }
    }

    protected virtual void OnStickerSelected(StickerItem stickerItem)
    {
        // The event reaches every listener, so an inactive box ignores it.
        if (!bActive)
            return;

        Box_Stickers.instance.Hide();

        // Sends the text "sticker" with the sticker's id and its 300 image URL; badge_url stays at
        // its empty default.
        onSendClanMessage("sticker", stickerItem.sticker.my_id, PR_Utility.ParseString(stickerItem.sticker.images, "icon_url_300", false));

        bCanSendSticker = false;
        // Invoke schedules ResetSendSticker by name after 10 seconds.
        Invoke("ResetSendSticker", 10.0f);
    }

    private void onSendClanMessage(string message, string sticker_id = "", string sticker_url = "", string badge_url = "" )
    {
        // Sends when either the text or the sticker URL is non-empty; sticker sends always carry
        // text.
        if (!string.IsNullOrEmpty(message) || !string.IsNullOrEmpty(sticker_url))
        {
            //to call to save messages into the database
            PR_Clan.CreateNewClanMessage(message, sticker_id, sticker_url, null);

            PR_ChatMessage chat = new PR_ChatMessage();
            chat.fb_id = GlobalVariables.Player.fb_id;
            chat.player_id = GlobalVariables.Player.my_id;
            chat.message = message;
            chat.sticker_url = sticker_url;
            chat.badge_url = badge_url;
            // Stamped with local time on the device.
            chat.created_at = DateTime.Now;

            //add a new one to the item
            adapterChat.AddItem(chat);
            adapterChat.ScrollToLast();

            // The input is cleared after sticker sends too.
            inputField.text = string.Empty;
        }
    }

    protected int callbackItems(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        //no error
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JArray lData = PR_Resource.LoadJDataArray(www.text, out code);

            if (code == 200)
            {
                // Emptying the adapter first stops a reload from duplicating messages.
                adapterChat.ResetItems(new List<PR_ChatMessage>());
                List<PR_ChatMessage> chats = new List<PR_ChatMessage>();
                foreach (JObject chat in lData)
                {
                    chats.Add(new PR_ChatMessage(chat));
                }

                //to sort the data
                chats.Sort(new SortByDateHelper());

                // The list is ordered by SortByDateHelper before the adapter sees it, then
                // scrolled to the last item.
                adapterChat.CreateItems(chats);
                adapterChat.ScrollToLast();
            }
        }
        else
        {
            // Errors are logged only in non-release builds; a non-200 code is ignored silently.
            if (!PR_Config.bReleaseVersion)
                Debug.Log(www.error);
        }

        return 0;
    }
}
