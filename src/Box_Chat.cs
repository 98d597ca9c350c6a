/*
 * Runs a chat panel that loads recent chat history over HTTP, keeps a Photon Chat channel
 * connected, and sends and receives both ordinary chat lines and social control messages for
 * joining rooms with friends. Show asks for up to 30 history entries when none has yet arrived,
 * then checks the channel; resuming from pause repeats that check. Typed text passes a bad-word
 * filter before onSend builds a string dictionary, publishes it and stores a copy through
 * PR_ChatMessage.Create. Live messages reach onUpdateMessages, which dispatches on the message
 * type and shows unknown types as chat lines. The bHistoryReceived and bChatFirstTimeReceived
 * flags tie the history callback to the live feed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine.UI;
using UnityEngine.Events;

using ExitGames.Client.Photon.Chat;

using AldaRex;

using Newtonsoft.Json.Linq;

public class Box_Chat : BottomTabBox {
  public UI_Button btnSubmit;
  public UI_Button btnSticker;

  public UI_UnityInputField inputField;
  public Adapter_OSAChat adapterChat;
  protected bool bHistroyRetrieved;
  /// <summary>
  /// While false, onUpdateMessages discards every live message; the history callback,
  /// MakeCustomChatActivate and the end of each onUpdateMessages call set it.
  /// </summary>
  protected bool bChatFirstTimeReceived;
  /// <summary>
  /// Cleared for 10 seconds after a sticker is sent and set again by ResetSendSticker or by Show.
  /// </summary>
  protected bool bCanSendSticker = true;
  /// <summary>
  /// SendChatMessage stores this field on the server rather than its message argument, so it has to
  /// hold the text before onSend runs; onSend clears it afterwards.
  /// </summary>
  protected string curChatMessage = string.Empty;


#region Singleton
  /// <summary>
  /// Looks up the scene's Box_Chat on first access and caches it; when none exists it logs and
  /// returns null, and the lookup is retried on the next access.
  /// </summary>
  public static Box_Chat instance
  {
    get 
    {
      if(s_Instance == null)
      {
        s_Instance = (Box_Chat) FindObjectOfType(typeof(Box_Chat));
        if(s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
      }
      return s_Instance;
    }
  }
  
  /// <summary>
  /// Drops the cached reference so nothing reads a destroyed instance during shutdown.
  /// </summary>
  void OnApplicationQuit() 
   {
     s_Instance = null; 
   }
  private static Box_Chat s_Instance = null;
#endregion
  
  /// <summary>
  /// The listeners name handlers by string, so the private methods below must keep these exact
  /// names.
  /// </summary>
  protected override void Started()
  {
    inputField.AddEventListener(gameObject, "onInputSelected", "onInputSubmit");
    btnSubmit.AddEventListener(gameObject, "onSubmit", "onSelectionChanged");
    btnSticker.AddEventListener(gameObject, "onSticker", "onSelectionChanged");

    // Ending an edit submits the text, so leaving the field with non-empty text sends it without
    // the submit button.
    inputField.onEndEdit.AddListener((a) =>
    {
      LockInput(inputField);
    });
  }

  public override void Show()
  {
    base.Show();
    
    // Reopening the panel lifts any sticker cooldown that is still running.
    bCanSendSticker = true;

    Debug.Log("Showing Chat!");
    if(!bHistroyRetrieved)
    {
      RetrieveHistory();
    }

    CheckChatServer();
  }

  /// <summary>
  /// The braceless if wraps the whole if/else below, so no request is made once history has
  /// arrived. Inside a Photon room, history is read from the channel named after the game type,
  /// otherwise from "public"; entries 0 to 30 are asked for and callbackChatHistroy handles the
  /// reply.
  /// </summary>
  public void RetrieveHistory()
  {
    if(!bHistoryReceived)
      if(PhotonNetwork.room != null)
      {
        PR_ChatMessage.GetChatHistroy(PR_Profile.Locale, "public", GlobalVariables.gameType.ToString(), 0, 30, callbackChatHistroy);        
      }
      else
      {
        PR_ChatMessage.GetChatHistroy(PR_Profile.Locale, "public", "public", 0, 30, callbackChatHistroy);        
      }
  }

  protected override void onBack()
  {
    base.onBack();
    Hide();
    Box_ChatList.instance.Show();
  }

#region Chat
  /// <summary>
  /// Each subscription here is undone in OnScriptDisable; the two lists must stay matched, or a
  /// disabled panel keeps receiving events or handlers run twice.
  /// </summary>
  protected override void OnScriptEnable()
  {
    base.OnScriptEnable();
    PhotonChat_Events.onPhotonChatDisconnected += onPhotonChatDisconnected;
    PhotonChat_Events.onChatStateChanged += onChatStateChanged;
    PhotonChat_Events.onUpdateMessages += onUpdateMessages;

    PR_Events.onServerChanged += onServerChanged;

    Messenger<StickerItem>.AddListener("StickerSelected", OnStickerSelected);
  }
  
  protected override void OnScriptDisable()
  {
    base.OnScriptDisable();
    PhotonChat_Events.onPhotonChatDisconnected -= onPhotonChatDisconnected;
    PhotonChat_Events.onChatStateChanged -= onChatStateChanged;
    PhotonChat_Events.onUpdateMessages -= onUpdateMessages;

    PR_Events.onServerChanged -= onServerChanged;

    Messenger<StickerItem>.RemoveListener("StickerSelected", OnStickerSelected);
  }

  private void ConnectToChatServer()
  {
    Debug.Log("Connecting to Chat server : " + PhotonChatUI.ChatManager.Instance.State);
    // Connects only from the Uninitialized or Disconnected state. The user id is the Photon
    // nickname when the player has an ID other than -1, otherwise a generated 5-character id.
    if(PhotonChatUI.ChatManager.Instance.State == ChatState.Uninitialized || PhotonChatUI.ChatManager.Instance.State == ChatState.Disconnected)
    {
      if(PhotonNetwork.player.ID != -1)
      {
        senderName = PhotonNetwork.player.NickName;
      }
      else
      {
        senderName = PR_Config.GenerateUniqueID(5);
      }

      PhotonChatUI.ChatManager.Instance.Connect(new AuthenticationValues(senderName));
    }
  }


  private void onSubmit()
  {
    onInputSubmit(inputField);
  }
  

  /// <summary>
  /// The parameter is only logged; OnEditFinished reads the panel's own inputField.
  /// </summary>
  private void LockInput(UnityEngine.UI.InputField input)
  {
    Debug.Log("Editing ended : " + input.text);
    OnEditFinished();
  }

  private void OnEditFinished()
  {
    if(inputField.text != string.Empty)
    {
      curChatMessage = inputField.text;
      onSubmit();
    }
  }

  private void onSticker()
  {
    Box_Stickers.instance.Show();
  }

  /// <summary>
  /// bActive comes from the base box; events that arrive while the panel is inactive are ignored.
  /// </summary>
  private void OnStickerSelected(StickerItem stickerItem)
  {
    if(!bActive) return;

    Box_Stickers.instance.Hide();

    // The chat text is the literal "sticker"; the sticker is identified by its id and the
    // "icon_url_300" entry of its images.
    onSend("sticker", stickerItem.sticker.my_id, PR_Utility.ParseString(stickerItem.sticker.images, "icon_url_300", false));

    bCanSendSticker = false;
    Invoke("ResetSendSticker", 10f);
  }

  private void ResetSendSticker()
  {
    bCanSendSticker = true;
  }

  /// <summary>
  /// ReplaceBadWords returns a level in flag. At 3 or more the player is banned and a box with code
  /// -9 appears; at 1 or 2 only a warning with code -1 appears. Both levels store the raw text in
  /// the "banned" channel and send nothing. At 0 the filtered text is sent with the player's
  /// badge_url. For example, flag 2 gives the warning, and the message is neither published nor
  /// cleared from the field.
  /// </summary>
  private void onInputSubmit(UI_UnityInputField inputField)
  {
    if (inputField.text != string.Empty) {
      int flag = 0;
      string strNewMessage = WordUtility.ReplaceBadWords(inputField.text, out flag);

      if(flag >= 3)
      {
        PR_Player.BanPlayer("ID_BannedReason_BadWords", null);
        UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_BadWordLevel02", MessageBoxType.OK, -9, true);
        PR_ChatMessage.Create(PR_Profile.Locale, "banned", "banned", inputField.text, string.Empty, string.Empty, null);
      }
      else if(flag >= 1)
      {
        UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_BadWordLevel01", MessageBoxType.OK, -1, true);
        PR_ChatMessage.Create(PR_Profile.Locale, "banned", "banned", inputField.text, string.Empty, string.Empty, null);
      }
      else
      {
        onSend(strNewMessage, string.Empty, string.Empty, PR_Utility.ParseString(GlobalVariables.Player.key_value_data, "badge_url", false));
      }
    }
  }

  /// <summary>
  /// Code -9 comes from the ban warning and closes the app; the -1 warning needs no action.
  /// </summary>
  private void onMessageBoxOKClicked(int returnedCode)
  {
    if(returnedCode == -9)
    {
      Application.Quit();
    }
  }

  /// <summary>
  /// A null or empty message is ignored. The payload is all strings, with the sender's profile
  /// embedded as JSON, and unlike SendSocialMessage it sets no "type" entry. created_at is the
  /// current UTC time formatted by ToString.
  /// </summary>
  public void onSend(string message, string sticker_id = "", string sticker_url = "", string badge_url = "")
  {
    if(!string.IsNullOrEmpty(message))
    {
      Dictionary<string, string> newMessage = new Dictionary<string, string>();
      newMessage["application"] = PR_Config.instance.appSKU;
      newMessage["locale"] = PR_Profile.Locale;
      newMessage["fb_id"] = GlobalVariables.Player.fb_id;
      newMessage["player_id"] = GlobalVariables.Player.my_id;
      newMessage["sender_user_id"] = GlobalVariables.Player.user_id;
      newMessage["sender_player_id"] = GlobalVariables.Player.my_id;
      newMessage["receiver_player_id"] = string.Empty;
      newMessage["sender"] = GlobalVariables.Player.toJson();
      newMessage["message"] = message;
      newMessage["sticker_id"] = sticker_id;
      newMessage["sticker_url"] = sticker_url;
      newMessage["badge_url"] = badge_url;
      newMessage["emoji"] = string.Empty;
      newMessage["created_at"] = DateTime.UtcNow.ToString();
      
      SendChatMessage(newMessage, message, sticker_id, sticker_url);
      
      inputField.text = string.Empty;
      curChatMessage = string.Empty;
    }
  }

  /// <summary>
  /// With no chat channel yet, this only starts a reconnect and returns, so nothing is published or
  /// stored. Otherwise it publishes the payload and stores curChatMessage in the game-type channel
  /// inside a room, or in "public" outside one.
  /// </summary>
  private void SendChatMessage(object inputLine, string message, string sticker_id = "", string sticker_url = "")
  {
    if(PhotonChatUI.ChatManager.Instance != null)
    {
      if(PhotonChatUI.ChatManager.Instance.chatChannel == null)
      {
        CheckChatServer();
        
        return;
      }
      PhotonChatUI.ChatManager.Instance.PublishMessage(inputLine);
      
      if(PhotonNetwork.room != null)
      {
        PR_ChatMessage.Create(PR_Profile.Locale, "public", GlobalVariables.gameType.ToString(), curChatMessage, sticker_id, sticker_url, null);
      }
      else
      {
        PR_ChatMessage.Create(PR_Profile.Locale, "public", "public", curChatMessage, sticker_id, sticker_url, null);
      }
    }
    else
    {
      ToastBox.instance.Show("ID_ChatManagerDoesntExist", true);
    }
  }
  
  /// <summary>
  /// Only a 200 response sets the history flags. Entries are sorted with SortByDateHelper, entries
  /// from blocked users are dropped, and each remaining entry goes to Box_ChatMessages when it
  /// exists and to the list adapter, which then scrolls to the newest entry. The return value is
  /// always 0, and errors are logged only in non-release builds.
  /// </summary>
  protected int callbackChatHistroy(WWW www)
  {
    if (string.IsNullOrEmpty(www.error))
    {
      int nResCode = -1;
      JArray dataList = PR_Resource.LoadJDataArray(www.text, out nResCode);
      
      if (nResCode == 200)
      {
        bHistoryReceived = true;
        bChatFirstTimeReceived = true;

        List<PR_ChatMessage> chats = new List<PR_ChatMessage>();
         foreach(JObject itemInfo in dataList)
        {
          PR_ChatMessage item  = new PR_ChatMessage(itemInfo);

          chats.Add(item);
        }
        
        chats.Sort(new global::AldaRex.SortByDateHelper());

        List<PR_ChatMessage> filteredChats = new List<PR_ChatMessage>();
        foreach(PR_ChatMessage chatInfo in chats)
        {
          if(!PR_User.IsBlocked(chatInfo.user_id))
          {
            filteredChats.Add(chatInfo);
            
            if (Box_ChatMessages.instance != null)
            {
              Box_ChatMessages.instance.AddChatMessage(chatInfo);
            }
          }
        }
        

        adapterChat.CreateItems(filteredChats);
        adapterChat.ScrollToLast();
        
      }
    }
    else
    {
      if(!PR_Config.bReleaseVersion)
      {
        Debug.Log(www.error);
      }
    }
    
    return 0;
  }

  void OnApplicationPause(bool pauseStatus) 
  {
     // pauseStatus is false when the app resumes, so the channel is checked again after a return
     // from the background.
     if(!pauseStatus)
     {
       CheckChatServer();
     }
  }

  /// <summary>
  /// Does nothing while a channel exists. If the connect call throws, the exception is discarded
  /// and no toast appears.
  /// </summary>
  private void CheckChatServer()
  {
    if(PhotonChatUI.ChatManager.Instance.chatChannel == null)
    {
      try
      {
        PhotonChatUI.ChatManager.Instance.ConnectToChatServer();
        ToastBox.instance.Show("ID_ReconnectingChat", false);
      }
      catch(Exception e)
      {
      }
    }
  }

  private void onPhotonChatDisconnected(bool val)
  {
  }

  /// <summary>
  /// Clearing the flag lets the next RetrieveHistory call load history from the new server.
  /// </summary>
  private void onServerChanged(ServerType serverType)
  {
    bHistoryReceived = false;
  }

  private void onChatStateChanged(ChatState state)
  {
  }

  /// <summary>
  /// A coroutine that opens the live feed two seconds after it starts, even if no history has
  /// arrived.
  /// </summary>
  public IEnumerator MakeCustomChatActivate()
  {
    yield return new WaitForSeconds(2f);
    bChatFirstTimeReceived = true;
  }

  private int index;
  private string senderName;
  private bool bFirstTime = false;
  private bool bHistoryReceived = false;
  
  private void onUpdateMessages(string[] senders, object[] messages)
  {
    foreach (Dictionary<string, string> _chatPayload in messages)
    {
      ChatMessage msg = new ChatMessage(_chatPayload);

      if(msg.locale != PR_Profile.Locale || !bChatFirstTimeReceived)
      continue;

      switch(msg.type)
      {
        case "request_join":
          // Only the addressed player reacts; every other client sees this message too and ignores
          // it.
          if(msg.receiver_player_id == GlobalVariables.Player.my_id)
          {
            Box_RequestJoin.instance.Show(msg);
          }
          break;

        case "reply_request":
          if(msg.receiver_player_id == GlobalVariables.Player.my_id)
          {
            PR_Events.FireRequestReplied(msg);
          }
          break;
          
        // Inviting Join
        case "invite_join":
          // pop the request join dialog
          if(msg.receiver_player_id == GlobalVariables.Player.my_id)
          {
            Box_RequestJoin.instance.Show(msg);
          }
          break;

            
        case "reply_join":
          // player accepted the invitation
          if(msg.receiver_player_id == GlobalVariables.Player.my_id)
          {
            // On acceptance this player becomes the lobby owner and records both avatars' content
            // URLs under their player ids. The whole table is then broadcast as friend_join_room.
            if(msg.accepted)
            {
              GlobalVariables.bLobbyRoomOwner = true;
              GlobalVariables.avaters_data[msg.sender_player_id] = msg.avater_content_urls;
              GlobalVariables.avaters_data[GlobalVariables.Player.my_id] = PR_Utility.ParseHashtable(GlobalVariables.Player.avater, "content_urls").ToString();
              bool bSent = SendSocialMessage("friend_join_room", GlobalVariables.avaters_data, string.Format("{0} joined the room", msg.player_name));
              if(bSent)
              {
                ToastBox.instance.Show("friend_join_room message sent", false);
              }
            }
          }
          break;

        case "leave_room":
          // The owner removes the leaver and rebroadcasts the table. Any other client resets its
          // friends state only when the leaver was the owner.
          if(GlobalVariables.bLobbyRoomOwner)
          {
            Debug.Log("Sending Friend Leave Room message to other players");
            GlobalVariables.avaters_data.Remove(msg.sender_player_id);
            SendSocialMessage("friend_leave_room", GlobalVariables.avaters_data, string.Format("{0} leave the room", msg.player_name));
          }
          else
          {
            if(msg.is_owner)
            {
              GlobalVariables.bPlayingWithFriends = false;
              GlobalVariables.avaters_data.Clear();
              MyMainMenu.instance.CheckLobbyRoom();
            }
          }
          break;
          
        case "friend_join_room":
          if(msg.avaters_data.ContainsKey(GlobalVariables.Player.my_id))
          {
          }
          break;

        case "friend_leave_room":
          if(msg.avaters_data.ContainsKey(GlobalVariables.Player.my_id))
          {
          }
          break;

        // inviting to join room
        case "join_room":
          // Only the players whose avatars the room owner lists follow it into the room.
          if(GlobalVariables.Player.my_id != msg.sender_player_id && msg.avaters_data.ContainsKey(GlobalVariables.Player.my_id))
          {
            // An empty room name cannot be joined, so a toast appears and the lobby state is kept.
            if(!string.IsNullOrEmpty(msg.room_name))
            {
              Debug.Log("Joining with friends : " + msg.room_name);
              GlobalVariables.bPlayingWithFriends = false;
              GlobalVariables.bLobbyRoomOwner = false;
              GlobalVariables.avaters_data.Clear();
              RoomInfoManager.instance.JoinRoom(msg.room_name);
            }
            else
            {
              ToastBox.instance.Show("ID_RoomNameEmpty", true);
            }
          }
          break;
        
        #region normal chat
        default:
          // Entries from blocked users are dropped here, as in the history callback.
          if(!PR_User.IsBlocked(msg.sender_user_id))
          {
            adapterChat.AddItem(msg.toPR_ChatMessage());
            
            if (Box_ChatMessages.instance != null)
            {
              Box_ChatMessages.instance.AddChatMessage(msg);
            }
          }
          break;
        #endregion
      }
    }

    bChatFirstTimeReceived = true;
    adapterChat.ScrollToLast();
  }

  /// <summary>
  /// Same steps as the join_room branch, run after a two-second delay.
  /// </summary>
  private IEnumerator JoinFriendRoomBehaviour(ChatMessage message)
  {
    yield return new WaitForSeconds(2f);

    Debug.Log("Joining with friends : " + message.room_name);
    GlobalVariables.bPlayingWithFriends = false;
    GlobalVariables.bLobbyRoomOwner = false;
    GlobalVariables.avaters_data.Clear();
    RoomInfoManager.instance.JoinRoom(message.room_name);
  }

  /// <summary>
  /// Returns PublishMessage's result, so false means the message was not published. avaters_data
  /// travels as a JSON string, and the "message" entry is built from the player's name.
  /// </summary>
  private bool SendSocialMessage(string type, Hashtable avaters_data, string message)
  {
    Dictionary<string, string> newMessage = new Dictionary<string, string>();
    newMessage["application"] = PR_Config.instance.appSKU;
    newMessage["type"] = type;
    newMessage["locale"] = PR_Profile.Locale;
    newMessage["fb_id"] = GlobalVariables.Player.fb_id;
    newMessage["sender_player_id"] = GlobalVariables.Player.my_id;
    newMessage["avaters_data"] = avaters_data.toJson();
    newMessage["sender"] = GlobalVariables.Player.toJsonMinify();
    newMessage["message"] = string.Format("{0} invited to play the game with him.", GlobalVariables.Player.name);
    newMessage["created_at"] = DateTime.UtcNow.ToString();
    
    if(PhotonChatUI.ChatManager.Instance.PublishMessage(newMessage))
    {
      return true;
    }

    return false;
  }
#endregion
}
