/*
 * Shows the players the user has chatted with privately, and lets the user switch to public or
 * clan chat. Show and the refresh button both request the list with the arguments 0 and 20, and
 * pass callbackPlayers to handle the reply. The callback rebuilds the rows from the new data when
 * the result code is 200. Otherwise it redraws the last good list. Rows come from SpawnManager and
 * are despawned on every rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;

using AldaRex;

using Newtonsoft.Json.Linq;

public class Box_ChatList : BottomTabBox 
{
  public Transform parentItems;
  public UI_Button btnPublicChat;
  public UI_Button btnClanChat;
  public UI_Button btnRefresh;
  
  
  private bool bInitialised;

  /// <summary>
  /// Holds the last list from a reply with code 200. It starts empty, so a failed first fetch shows
  /// no rows.
  /// </summary>
  private JArray lastChatPlayers = new JArray();
  /// <summary>
  /// Rows now on screen. Each rebuild despawns all of them before spawning new ones.
  /// </summary>
  private List<btnPrivateChat> chatItems = new List<btnPrivateChat>();
  
  private List<string> idsList  = new List<string>();

#region Singleton
  /// <summary>
  /// Finds the scene object on first access and caches it. If none exists it logs a message and
  /// returns null.
  /// </summary>
  public static Box_ChatList instance
  {
    get 
    {
      if(s_Instance == null)
      {
        s_Instance = (Box_ChatList) FindObjectOfType(typeof(Box_ChatList));
        if(s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
      }
      return s_Instance;
    }
  }
  
  void OnApplicationQuit() 
   {
     // Drops the cached reference on quit so a destroyed object is not handed out.
     s_Instance = null; 
   }
  private static Box_ChatList s_Instance = null;
#endregion
  
  protected override void Started()
  {
    base.Started();
    // Handlers are named by string, so renaming onPublicChat, onClanChat or onRefresh must be
    // matched here.
    btnPublicChat.AddEventListener(gameObject, "onPublicChat", "onSelectionChanged");
    btnClanChat.AddEventListener(gameObject, "onClanChat", "onSelectionChanged");
    btnRefresh.AddEventListener(gameObject, "onRefresh", "onSelectionChanged");
  }

  public override void Show()
  {
    base.Show();
  
    // The list is requested again on every opening. Rows appear only when callbackPlayers runs.
    PR_ChatPrivateMessage.GetLastPlayers(0, 20, callbackPlayers);
  }
  
  protected override void onBack()
  {
    base.onBack();
    Box_Chat.instance.Show();
  }

#region Players from private chat
  /// <summary>
  /// Builds one row for each entry in dataList, giving each row this box's gameObject and its
  /// parsed message info.
  /// </summary>
  private void PopulatePlayers(JArray dataList)
  {
    foreach(btnPrivateChat item in chatItems)
    {
      item.DeSpawn();
    }
    
    chatItems.Clear();
    idsList.Clear();
    
    foreach(JObject itemInfo in dataList)
    {
      PR_PrivateMessageList messageInfo = new PR_PrivateMessageList(itemInfo);
      btnPrivateChat item = SpawnManager.instance.SpawnBtnPrivateChat();
      item.transform.SetParent(parentItems, false);
      // Resets local position and scale so a pooled row does not keep an earlier transform.
      item.transform.localPosition = Vector3.zero;
      item.transform.localScale = new Vector3(1f,1f,1f);
      
      item.Initialise(gameObject, messageInfo);
      chatItems.Add(item);
    }
  }

  /// <summary>
  /// Sets lastMenu to the chat list before hiding this box and opening the private chat for that
  /// entry.
  /// </summary>
  private void onPrivateChatClicked(PR_PrivateMessageList messageInfo)
  {
    GlobalVariables.lastMenu = MenuType.ChatListMenu;
    Hide();
    Box_PrivateChat.instance.Show(messageInfo);
  }
#endregion
  

#region callbacks and events 
  private void onRefresh()
  {
    PR_ChatPrivateMessage.GetLastPlayers(0, 20, callbackPlayers);
  }

  private void onPublicChat()
  {
    Hide();
    Box_Chat.instance.Show();
  }

  private void onClanChat()
  {
    // Without a clan id the user only gets a toast, and this box stays open.
    if(string.IsNullOrEmpty(GlobalVariables.Player.clan_id))
    {
      ToastBox.instance.Show("ID_YouDontHaveClan", true);
      return;
    }

    GlobalVariables.lastMenu = MenuType.ChatListMenu;
    Hide();
    Box_ClanChat.instance.Show();
  }

  /// <summary>
  /// With no transport error and code 200, the new list is stored, bInitialised is set and the rows
  /// are rebuilt. A bad code or a transport error redraws lastChatPlayers instead. Every path
  /// returns 0.
  /// </summary>
  protected int callbackPlayers(WWW www)
  {
    if (string.IsNullOrEmpty(www.error))
    {
      int nResCode = -1;
      JArray dataList = PR_Resource.LoadJDataArray(www.text, out nResCode);
      
      if (nResCode == 200)
      {
        bInitialised = true;
        
        lastChatPlayers = dataList;

         PopulatePlayers(dataList);
      }
      else
      {
        PopulatePlayers(lastChatPlayers);
      }
    }
    else
    {
      PopulatePlayers(lastChatPlayers);
      // The error text is logged only in non-release builds.
      if(!PR_Config.bReleaseVersion)
      {
        Debug.Log(www.error);
      }
    }

    return 0;
  }
#endregion
}
