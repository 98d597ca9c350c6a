/*
 * Runs a HUD panel that lists four packs of chat messages and sells three of them for gems. Show
 * rebuilds each pack's items from configuration, which also fills that pack's gem price, and
 * CheckChatPacks then labels the buy buttons with those prices and hides the buttons for owned
 * packs. A purchase runs as a chain of server calls: BuyPack deducts gems, callBackUpdateCredits
 * adds the pack item, and callBackAddChatPack refreshes the buttons. curChatPack carries the pack
 * name through the chain. Clicking a message shows it on the avatar and closes the panel.
 */
using UnityEngine;
using System;
using System.Collections;

using AldaRex;

using Newtonsoft.Json.Linq;

public class Box_ChatPack : HUDBox {
  public RectTransform parentBasic;
  public RectTransform parentPro;
  public RectTransform parentAdvanced;
  public RectTransform parentExtreme;

  public UI_Button btnBuyPro;
  public UI_Button btnBuyAdvanced;
  public UI_Button btnBuyExtreme;

  /// <summary>
  /// Prices arrive through the out parameters in CreateItems and stay 0 until Show has run.
  /// </summary>
  private int gemsBasic;
  private int gemsPro;
  private int gemsAdvanced;
  private int gemsExtreme;

  private string curChatPack;

  /// <summary>
  /// These ids must equal the case labels in CreateItems, or that pack loads no items and no price.
  /// </summary>
  private string strBasicPack = "chat_pack_basic";
  private string strProPack = "chat_pack_pro";
  private string strAdvancedPack = "chat_pack_advanced";
  private string strExtremePack = "chat_pack_extreme";
  
  #region Singleton
  public static Box_ChatPack instance
  {
    get 
    {
      if(s_Instance == null)
      {
        s_Instance = (Box_ChatPack) FindObjectOfType(typeof(Box_ChatPack));
        if(s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
      }
      return s_Instance;
    }
  }
  
  void OnApplicationQuit() 
   {
     s_Instance = null; 
   }
  private static Box_ChatPack s_Instance = null;
#endregion
  
  /// <summary>
  /// The basic pack has no buy button; only these three are wired.
  /// </summary>
  protected override void Started()
  {
    btnBuyPro.AddEventListener(gameObject, "onBuyPro", "onSelectionChanged");
    btnBuyAdvanced.AddEventListener(gameObject, "onBuyAdvanced", "onSelectionChanged");
    btnBuyExtreme.AddEventListener(gameObject, "onBuyExtreme", "onSelectionChanged");
  }

  protected override void OnScriptEnable()
  {
    base.OnScriptEnable();
    Messenger<string>.AddListener("onChatItemClicked", onChatItemClicked);
  }

  protected override void OnScriptDisable()
  {
    base.OnScriptDisable();
    Messenger<string>.RemoveListener("onChatItemClicked", onChatItemClicked);
  }

  public override void Show()
  {
    base.Show();
    
    CreateItems(parentBasic, strBasicPack);
    CreateItems(parentPro, strProPack);
    CreateItems(parentAdvanced, strAdvancedPack);
    CreateItems(parentExtreme, strExtremePack);
    CheckChatPacks();
  }

  protected override void onBack()
  {
    Hide();
    IngameMenuManager.instance.CreateBox(IngameMenuType.HUDMenu);
  }

  private void onChatItemClicked(string val)
  {
    onBack();
    AvaterManager.instance.ShowChatMessage(val);
  }

  /// <summary>
  /// An unknown type leaves dataList empty, so the old items are still removed but no new ones are
  /// spawned.
  /// </summary>
  private void CreateItems(RectTransform parent, string type)
  {
    JArray dataList = new JArray();
    switch(type)
    {
      case "chat_pack_basic":
        dataList= MyConfigurationsManager.instance.GetChatMessagesFromPack(type, out gemsBasic);
        break;

      case "chat_pack_pro":
        dataList = MyConfigurationsManager.instance.GetChatMessagesFromPack(type, out gemsPro);
        break;

      case "chat_pack_advanced":
        dataList = MyConfigurationsManager.instance.GetChatMessagesFromPack(type, out gemsAdvanced);
        break;

      case "chat_pack_extreme":
        dataList = MyConfigurationsManager.instance.GetChatMessagesFromPack(type, out gemsExtreme);
        break;
    }

    // The items of an earlier Show go back to the pool first.
    foreach (ChatPackItem oldItem in parent.GetComponentsInChildren<ChatPackItem>())
    {
      PathologicalGames.PoolManager.Pools["ObjectPool"].Despawn(oldItem.transform);
    }
    
    foreach (JObject itemInfo in dataList)
    {
      PR_IngameChatMessage chatItem = new PR_IngameChatMessage(itemInfo);
      
      ChatPackItem item = SpawnManager.instance.SpawnChatPackItem();

      item.Initialise(type, chatItem.LocalisedMessage);
      // With false, the item keeps its local layout values; position and scale are then reset so
      // the container lays it out.
      item.transform.SetParent(parent, false);
      item.transform.localPosition = Vector3.zero;
      item.transform.localScale = new Vector3(1f,1f,1f);
    }
  }

  private void onBuyPro()
  {
    BuyPack("buy_chat_pack", strProPack, gemsPro);
  }

  private void onBuyAdvanced()
  {
    BuyPack("buy_chat_pack", strAdvancedPack, gemsAdvanced);
  }

  private void onBuyExtreme()
  {
    BuyPack("buy_chat_pack", strExtremePack, gemsExtreme);
  }

  /// <summary>
  /// The pack is remembered before any request so the callbacks know which item to add. The
  /// deduction is sent as a negative AddGems. When gems are short, for example 30 owned and 50
  /// needed, the warning shows 50 with code 2.
  /// </summary>
  private void BuyPack(string iapType, string chatPackType, int gems)
  {
    curChatPack = chatPackType;

    if(PR_Player.Player.gems >= gems)
    {
      BusyIndicatorBox.instance.Show();
      PR_PlayerBase.AddGems(-gems, iapType, chatPackType, callBackUpdateCredits);
    }
    else
    {
                    string title = Localisation.instance.GetText("ID_Warning");
                    string message = string.Format(Localisation.instance.GetText("ID_GemsNeeded"), gems);

                    UI_MessageBox.instance.Show(gameObject, title, message, MessageBoxType.OK_CANCEL, 2, false);
    }
  }

  /// <summary>
  /// Must run after the CreateItems calls, or the labels show 0.
  /// </summary>
  private void CheckChatPacks()
  {
    btnBuyPro.SetText(gemsPro.ToString(), false);
    btnBuyAdvanced.SetText(gemsAdvanced.ToString(), false);
    btnBuyExtreme.SetText(gemsExtreme.ToString(), false);

    if(IsPackOwned(strProPack))
    {
      btnBuyPro.gameObject.SetActive(false);
    }
    else
    {
      btnBuyPro.gameObject.SetActive(true);
    }

    if(IsPackOwned(strAdvancedPack))
    {
      btnBuyAdvanced.gameObject.SetActive(false);
    }
    else
    {
      btnBuyAdvanced.gameObject.SetActive(true);
    }

    if(IsPackOwned(strExtremePack))
    {
      btnBuyExtreme.gameObject.SetActive(false);
    }
    else
    {
      btnBuyExtreme.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Matches by substring on the joined item list string; with a null or empty item list it returns
  /// false.
  /// </summary>
  private bool IsPackOwned(string packName)
  {
    if(PR_Player.Player.items != null && PR_Player.Player.items.Count > 0)
    {
      string items = PR_Player.Player.itemListString();
      if(items.Contains(packName))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Only a 200 response goes on to add the pack item; any other response or error shows the raw
  /// text in an error box.
  /// </summary>
  protected int callBackUpdateCredits(WWW www)
  {
    if (string.IsNullOrEmpty(www.error))
    {
      BusyIndicatorBox.instance.Hide();
      
      int nResCode = -1;
      Hashtable data = PR_Resource.LoadData(www.text, out nResCode);
      
      if (nResCode == 200)
      {
        PR_Player.AddItem(curChatPack, "buy_chat_pack", curChatPack, callBackAddChatPack);
      }
      else
      {
        UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK);
      }
    }
    else
    {
      UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK);
    }

    return 0;
  }

  protected int callBackAddChatPack(WWW www)
  {
    BusyIndicatorBox.instance.Hide();
    
    if (string.IsNullOrEmpty(www.error))
    {
      BusyIndicatorBox.instance.Hide();
      
      int nResCode = -1;
      Hashtable data = PR_Resource.LoadData(www.text, out nResCode);
      
      if (nResCode == 200)
      {
        // The refresh hides the button of the pack just bought.
        CheckChatPacks();
        UI_MessageBox.instance.Show(gameObject, "ID_Congratulations", "ID_ChatPackBought", MessageBoxType.OK);
      }
      else
      {
        UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK);
      }
    }
    else
    {
      UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK);
    }

    return 0;
  }

  private void onMessageBoxOKClicked(int returnedCode)
  {
    // Code 2 is the shortfall warning from BuyPack; OK opens the gem exchange.
    if(returnedCode == 2)
    {
      Box_ExchangeWithGems.instance.Show();
    }
  }
}
