/*
 * Shows the newest chat messages in a HUD strip holding at most four items; the oldest is
 * despawned when a fifth arrives. Show asks Box_Chat to retrieve history and makes the strip fully
 * opaque. The chat button closes the current box and opens the full chat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using AldaRex;

public class Box_ChatMessages : HUDBox {
  public RectTransform parentChat;

  public UI_Button btnChat;

  /// <summary>
  /// Items in arrival order, with the oldest at the front.
  /// </summary>
  private Queue<ChatItem_Text> chatItemList = new Queue<ChatItem_Text>();

#region Singleton
  /// <summary>
  /// Finds and caches the scene object on first access; returns null without logging if none
  /// exists.
  /// </summary>
  public static Box_ChatMessages instance
  {
    get 
    {
      if(s_Instance == null)
      {
        s_Instance = (Box_ChatMessages) FindObjectOfType(typeof(Box_ChatMessages));
      }
      return s_Instance;
    }
  }
  
  void OnApplicationQuit() 
   {
     s_Instance = null; 
   }
  private static Box_ChatMessages s_Instance = null;
#endregion
  
  protected override void Started()
  {
    base.Started();
    btnChat.AddEventListener(gameObject, "onChatClicked", "onSelectionChanged");
  }

  public override void Show()
  {
    base.Show();
    
    Box_Chat.instance.RetrieveHistory();

    canvasGroup.alpha = 1f;
  }

  private void onChatClicked()
  {
    // The current box is destroyed and lastMenu set to MainMenu before the full chat is shown.
    MainMenuManager.instance.DestroyBox();
    GlobalVariables.lastMenu = MenuType.MainMenu;
    Box_Chat.instance.Show();
  }

#region ChatMessage
  /// <summary>
  /// Both overloads follow the same steps, one for PR_ChatMessage and one for the Photon Chat
  /// ChatMessage.
  /// </summary>
  public void AddChatMessage(PR_ChatMessage chatMessage)
  {
    ChatItem_Text item = SpawnManager.instance.SpawnChatItemText(Vector3.zero, 1);
    item.Initialise(chatMessage);
    item.transform.SetParent(parentChat);
    item.transform.localPosition = Vector3.zero;
    item.transform.localScale = new Vector3(1f,1f,1f);
    
    item.Show();

    chatItemList.Enqueue(item);

    // A fifth message makes Count 5, so the first-added item is dequeued and despawned, leaving 4.
    if(chatItemList.Count > 4)
    {
      ChatItem_Text oldChat = chatItemList.Dequeue();

      oldChat.DeSpawn();
    }
  }

  public void AddChatMessage(ChatMessage chatMessage)
  {
    ChatItem_Text item = SpawnManager.instance.SpawnChatItemText(Vector3.zero, 1);
    item.Initialise(chatMessage);
    item.transform.SetParent(parentChat);
    item.transform.localPosition = Vector3.zero;
    item.transform.localScale = new Vector3(1f,1f,1f);
    
    item.Show();

    chatItemList.Enqueue(item);

    if(chatItemList.Count > 4)
    {
      ChatItem_Text oldChat = chatItemList.Dequeue();

      oldChat.DeSpawn();
    }
  }
#endregion
}
