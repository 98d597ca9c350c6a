/*
 * Runs a chest screen where the player spends keys for a random reward. The player steps through
 * three chest tiers, and each tier pairs a key cost from keysRequired with an animated chest
 * object. Buying checks the key balance, fills coin, gem and bill pools from the reward catalogue,
 * picks one reward at random and asks the server to claim it. The catalogue is fetched once into
 * GlobalVariables.dataArrayRewards and indexed by reward type in dataRewards. The 5-key tier picks
 * and claims at once, while the 12- and 35-key tiers first ask the server for can_claim before
 * drawing.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Newtonsoft.Json.Utilities;
using System.Linq;
using DG.Tweening;
using AldaRex;

public class Box_ExploreChests : HUDBox {
  public UI_Button btnBuyGems;
  public UI_Button btnPrevious;
  public UI_Button btnNext;
  public UI_Button btnBuy;
  public UI_Button btnInfo;

  public FontSelector txtGems;
  public FontSelector txtCoins;
  public FontSelector txtMyKeys;
  public FontSelector txtKeys;

  public GameObject[] objChests;

  private static Box_ExploreChests s_Instance = null;

  /// <summary>
  /// Holds the reward chosen by the last draw. The claim callbacks and OnItemReceivedBoxClosed read
  /// it again, so it must stay set until the claim finishes.
  /// </summary>
  private PR_Reward rewardToGive;
  private bool bInitialised = false;

  /// <summary>
  /// Index of the selected tier, 0 to 2. It indexes keysRequired and objChests together, so
  /// objChests needs at least three entries.
  /// </summary>
  private int curKeyStep = 0;
  private int numKeyStep = 3;
  private int[] keysRequired = { 5, 12, 35 };
  private int[] numChances = { 1, 3, 8 };

  /// <summary>
  /// Catalogue rewards keyed by their type string and filled by InitialiseRewards; a later entry
  /// with the same type replaces an earlier one.
  /// </summary>
  private Hashtable dataRewards = new Hashtable();
  /// <summary>
  /// Key cost of the tier being bought, copied from keysRequired in onBuy and read again in
  /// callbackClaimedInfo to choose the draw rules.
  /// </summary>
  private int requiredKeys = 2;
  /// <summary>
  /// Candidate pools rebuilt on every buy; a catalogue type that is absent simply leaves its pool
  /// shorter.
  /// </summary>
  private List<PR_Reward> coinRewards = new List<PR_Reward>();
  private List<PR_Reward> gemRewards = new List<PR_Reward>();
  private List<PR_Reward> billRewards = new List<PR_Reward>();

  /// <summary>
  /// Finds the box in the scene on first use and caches it; if none exists it logs and returns
  /// null.
  /// </summary>
  public static Box_ExploreChests instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_ExploreChests)) as Box_ExploreChests;
        if (s_Instance == null)
          Debug.Log("Could not locate an MenuManager object. \n" +
            "You have to have exactly one MenuManager in the scene.");
      }
      return s_Instance;
    }
  }

  /// <summary>
  /// Drops the cached instance when the application quits.
  /// </summary>
  void OnApplicationQuit() {
    s_Instance = null;
  }

  protected override void Started() {
    // assign events
    btnBuyGems.AddEventListener(gameObject, "onBuyGems", "onSelectionChanged");
    btnPrevious.AddEventListener(gameObject, "onPrevious", "onSelectionChanged");
    btnNext.AddEventListener(gameObject, "onNext", "onSelectionChanged");
    btnBuy.AddEventListener(gameObject, "onBuy", "onSelectionChanged");
    btnInfo.AddEventListener(gameObject, "onInfo", "onSelectionChanged");
  }

  #region Event Handles
  protected override void OnScriptEnable() {
    // Keeps the currency labels in step with player refreshes only while the box is enabled;
    // OnScriptDisable removes the handler again.
    PR_Events.onPlayerRefresh += onPlayerRefresh;
  }

  protected override void OnScriptDisable() {
    PR_Events.onPlayerRefresh -= onPlayerRefresh;
  }

  private void onPlayerRefresh(bool val) {
    txtGems.SetText(GlobalVariables.Player.gems.ToString());
    txtCoins.SetText(GlobalVariables.Player.credits.ToString());
    txtMyKeys.SetText(GlobalVariables.Player.keys.ToString());
  }
  #endregion


  #region Function

  public override void Show() {
    base.Show();

    // Fills the labels at once rather than waiting for the next refresh event.
    onPlayerRefresh(true);

    // Each opening starts on the cheapest tier.
    curKeyStep = 0;
    AssignKey(curKeyStep);
  }

  protected override void onBack() {
    base.onBack();
    if (GlobalVariables.lastMenu == MenuType.SocialRoomsMenu) {
      MainMenuManager.instance.CreateBox(MenuType.SocialRoomsMenu);
    }
    else {
      MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    }
  }

  private void onBuyGems() {
    Box_BottomBar.instance.GoToStore(ShopItemType.Gems);
  }

  private void onPrevious() {
    // Wraps from the first tier to the last, so 0 becomes 2.
    curKeyStep--;
    if (curKeyStep < 0) {
      curKeyStep = numKeyStep - 1;
    }
    AssignKey(curKeyStep);
  }

  private void onNext() {
    curKeyStep++;
    // Wraps past the last tier back to 0, so the tiers cycle 0, 1, 2, 0.
    if (curKeyStep > 2) {
      curKeyStep = 0;
    }
    AssignKey(curKeyStep);
  }

  private void InitialiseRewards() {
    // Each JSON entry becomes a PR_Reward stored under its type.
    foreach (JObject data in GlobalVariables.dataArrayRewards) {
      PR_Reward reward = new PR_Reward(data);
      dataRewards[reward.type] = reward;
    }
    bInitialised = true;
  }

  private void onBuy() {
    // With no catalogue loaded, fetches it first. callbackRewards stores it and calls onBuy again,
    // which then takes the else branch.
    if (GlobalVariables.dataArrayRewards.Count <= 0) {
      BusyIndicatorBox.instance.ShowWithoutBackground();
      PR_Reward.GetRewards("index", 1, 0, 20, callbackRewards);
    }
    else {
      if (!bInitialised) {
        InitialiseRewards();
      }
      // For example, tier 1 costs 12 keys. The balance is only checked here, and the claim call
      // passes the cost on.
      requiredKeys = keysRequired[curKeyStep];
      if (GlobalVariables.Player.keys >= requiredKeys) {
        coinRewards.Clear();
        gemRewards.Clear();
        billRewards.Clear();

        bool bCanGo = false;
        // Picks the reward types for the tier by cost. The 12- and 35-key tiers each add one bill
        // reward, and both include coin004.
        switch (requiredKeys) {
          case 5:
            if (dataRewards.ContainsKey("coin001")) {
              coinRewards.Add((PR_Reward)dataRewards["coin001"]);
            }
            if (dataRewards.ContainsKey("coin002")) {
              coinRewards.Add((PR_Reward)dataRewards["coin002"]);
            }
            if (dataRewards.ContainsKey("gem001")) {
              gemRewards.Add((PR_Reward)dataRewards["gem001"]);
            }
            if (dataRewards.ContainsKey("gem002")) {
              gemRewards.Add((PR_Reward)dataRewards["gem002"]);
            }
            break;
          case 12:
            if (dataRewards.ContainsKey("coin003")) {
              coinRewards.Add((PR_Reward)dataRewards["coin003"]);
            }
            if (dataRewards.ContainsKey("coin004")) {
              coinRewards.Add((PR_Reward)dataRewards["coin004"]);
            }
            if (dataRewards.ContainsKey("gem003")) {
              gemRewards.Add((PR_Reward)dataRewards["gem003"]);
            }
            if (dataRewards.ContainsKey("gem004")) {
              gemRewards.Add((PR_Reward)dataRewards["gem004"]);
            }
            if (dataRewards.ContainsKey("bill001")) {
              billRewards.Add((PR_Reward)dataRewards["bill001"]);
            }
            bCanGo = true;
            break;
          case 35:
            if (dataRewards.ContainsKey("coin004")) {
              coinRewards.Add((PR_Reward)dataRewards["coin004"]);
            }
            if (dataRewards.ContainsKey("coin005")) {
              coinRewards.Add((PR_Reward)dataRewards["coin005"]);
            }
            if (dataRewards.ContainsKey("gem005")) {
              gemRewards.Add((PR_Reward)dataRewards["gem005"]);
            }
            if (dataRewards.ContainsKey("gem006")) {
              gemRewards.Add((PR_Reward)dataRewards["gem006"]);
            }
            if (dataRewards.ContainsKey("bill002")) {
              billRewards.Add((PR_Reward)dataRewards["bill002"]);
            }
            bCanGo = true;
            break;
        }
        // Cleared so that a reward from an earlier buy cannot be claimed again.
        rewardToGive = null;
        if (requiredKeys == 5) {
          // Random.Range with ints excludes the upper bound. Values 51 to 99 choose coins, about
          // 49 percent, and values 0 to 50 choose gems.
          if (Random.Range(0, 100) > 50) {
            int nIndex = 0;
            nIndex = Random.Range(0, coinRewards.Count);
            rewardToGive = coinRewards[nIndex];
          }
          else {
            int nIndex = 0;
            nIndex = Random.Range(0, gemRewards.Count);
            rewardToGive = gemRewards[nIndex];
          }
          if (rewardToGive != null) {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_Reward.Claim(rewardToGive.my_id, requiredKeys, callbackClaimReward);
          }
          else {
            ToastBox.instance.Show("ID_NoRewards");
          }
        }
        else {
          // Higher tiers wait for the server's can_claim answer and draw in callbackClaimedInfo.
          PR_Reward.GetClaimedInfo(callbackClaimedInfo);
        }
      }
      else {
        // Shown when the balance is below the tier cost, for example 10 keys on the 12-key tier.
        UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NotEnoughKeys", MessageBoxType.OK);
      }
    }
  }

  private void onInfo() {
    // Hides this box before opening the rewards list.
    Hide();
    Box_Rewards.instance.Show();
  }

  private void AssignKey(int keyStep) {
    // Collapses every chest to zero scale, then grows only the selected one to full size over half
    // a second with a bounce.
    foreach (GameObject obj in objChests) {
      obj.transform.localScale = Vector3.zero;
    }
    objChests[keyStep].transform
      .DOScale(1.0f, 0.5f).SetEase(Ease.OutBounce);
    txtKeys.SetText(keysRequired[keyStep].ToString());
  }
  #endregion


  #region Network Calls
  /// <summary>
  /// Handles the can_claim reply for the 12- and 35-key tiers, draws a reward and sends the claim.
  /// On any error it hides the busy indicator and shows the error text.
  /// </summary>
  protected int callbackClaimedInfo(WWW www) {
    if (string.IsNullOrEmpty(www.error)) {
      int rt = -1;
      JObject json = PR_Resource.LoadJData(www.text, out rt);
      if (rt == 200) {
        rewardToGive = null;
        bool canClaim = PR_Utility.ParseBool(json, "can_claim");
        if (requiredKeys == 12 || requiredKeys == 35) {
          if (canClaim) {
            // Makes two independent draws. Above 65 gives coins, about 34 percent. Otherwise a
            // second draw above 30 gives gems, 0.66 × 0.69 or about 46 percent, which leaves bills
            // at about 20 percent.
            if (Random.Range(0, 100) > 65) {
              int nIndex = 0;
              nIndex = Random.Range(0, coinRewards.Count);
              rewardToGive = coinRewards[nIndex];
            }
            else if (Random.Range(0, 100) > 30) {
              int nIndex = 0;
              nIndex = Random.Range(0, gemRewards.Count);
              rewardToGive = gemRewards[nIndex];
            }
            else {
              int nIndex = 0;
              nIndex = Random.Range(0, billRewards.Count);
              rewardToGive = billRewards[nIndex];
            }
          }
          else {
            // Without can_claim the bill pool is skipped, and coins and gems split about 49 to 51
            // as in the 5-key tier.
            if (Random.Range(0, 100) > 50) {
              int nIndex = 0;
              nIndex = Random.Range(0, coinRewards.Count);
              rewardToGive = coinRewards[nIndex];
            }
            else {
              int nIndex = 0;
              nIndex = Random.Range(0, gemRewards.Count);
              rewardToGive = gemRewards[nIndex];
            }
          }
        }
        else {
          ToastBox.instance.Show("ID_NotSupported");
        }

        // The busy indicator stays up until callbackClaimReward hides it.
        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_Reward.Claim(rewardToGive.my_id, requiredKeys, callbackClaimReward);
      }
      else {
        BusyIndicatorBox.instance.Hide();
        UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
      }
    }
    else {
      BusyIndicatorBox.instance.Hide();
      UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK, -1, false);
    }

    return 0;
  }

  /// <summary>
  /// Follows up the item-received box only for rewards carrying a phone-bill amount above zero.
  /// </summary>
  private void OnItemReceivedBoxClosed() {
    if (rewardToGive.ph_bill_amount > 0) {
      Box_ClaimRewardPhoneBill.instance.Show(rewardToGive);
    }
  }

  /// <summary>
  /// Stores the fetched catalogue globally so later buys skip the fetch, indexes it, then retries
  /// the buy.
  /// </summary>
  protected virtual int callbackRewards(WWW www) {
    BusyIndicatorBox.instance.Hide();
    if (string.IsNullOrEmpty(www.error)) {
      int rt = -1;
      JArray json = PR_Resource.LoadJDataArray(www.text, out rt);
      if (rt == 200) {
        GlobalVariables.dataArrayRewards = json;
        InitialiseRewards();

        // Re-entering onBuy completes the purchase the player started.
        onBuy();
      }
      else {
        UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
      }
    }
    else {
      if (!PR_Config.bReleaseVersion) {
        Debug.Log(www.error);
      }
      UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
    }
    return 0;
  }

  /// <summary>
  /// On a 200 reply, shows the received item with this box's object passed in. A transport error
  /// shows a localised connection message instead of the raw error.
  /// </summary>
  int callbackClaimReward(WWW www) {
    BusyIndicatorBox.instance.Hide();
    if (string.IsNullOrEmpty(www.error)) {
      int rt = -1;
      Hashtable json = PR_Resource.LoadData(www.text, out rt);
      if (rt == 200) {
        Box_ItemReceived.instance.Show(gameObject, rewardToGive);
      }
      else {
        UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
      }
    }
    else {
      UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
    }

    return 0;
  }
  #endregion
}
