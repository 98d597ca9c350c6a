/*
 * Shows one player's seat avatar in a Photon room: name, picture, badge, money, chat bubble, emoji
 * and a ping readout. Setting Name, PictureURL, Money or ChatMessage updates the local UI, raises
 * the matching event and sends the value by RPC to the other clients. On those clients the
 * *ChangedRPC handlers write the field and label directly, without sending again. On start the
 * owning copy fills in its own data and registers with AvaterManager, while a remote copy with no
 * player asks for info; the owner answers with UpdatePlayerInfoRPC, which seats every copy at its
 * slot's spawn point and loads badge and icon from Photon player properties. AvaterManager is the
 * scene singleton that tracks the local avatar, Avater3D puts downloaded textures on a 3D model,
 * and the other classes only hold data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AldaRex;

/// <summary>
/// Inherits Photon.MonoBehaviour so photonView is available; every RPC below goes through this
/// object's PhotonView, so each networked copy of the avatar needs one.
/// </summary>
public class Avater : Photon.MonoBehaviour {
    public UI_Button btnAvater;

    /// <summary>
    /// Default icon, assigned before any remote picture loads so the seat never shows an empty
    /// image.
    /// </summary>
    public Sprite iconAvater;
    public Sprite placeholderBadge;
    public Sprite placeholderSticker;

    public GameObject objCoin;
    public GameObject objGem;
    public GameObject objBackMyTurn;
    public GameObject objAvaterInfo;

    public UI_Image imgIcon;
    public UI_Image imgBadge;
    public UI_Image imgSticker;
    public Text txtSpeed;
    public FontSelector txtName;
    public FontSelector txtMoney;
    public FontSelector txtChat;

    public EmojiAnimator objEmoji;
    public AnimatedObject objMyTurn;
    public AnimatedObject objMoney;
    public AnimatedObject objMainAvaterBox;
    public AnimatedObject objYoureHere;

    public RectTransform parentTransform;

    /// <summary>
    /// The Photon player this copy represents. It stays null on a remote copy until
    /// UpdatePlayerInfoRPC sets it, and that null is what makes Started request the info.
    /// </summary>
    protected PhotonPlayer _myPlayer;
    protected string _playerName;
    protected string _picture_url;
    protected string _strChatMessage;

    protected int _scores;
    protected int _curCardIndex;
    protected long _money;
    protected long _betmoney;

    //PROPERTY CHANGED EVENT===========
    protected int slotIndex = -1;
    protected int uniqueTweenId = -1;

    public event System.EventHandler PictureURLChanged;
    public event System.EventHandler ScoresChanged;
    public event System.EventHandler NameChanged;
    public event System.EventHandler MoneyChanged;
    public event System.EventHandler BetMoneyChanged;
    public event System.EventHandler ChatMessageChanged;
    public event System.EventHandler ActiveChanged;

    /// <summary>
    /// Runs on whichever client sets Name and sends NameChangedRPC to Others; receivers update
    /// through NameChangedRPC, which does not call this, so the value is not sent back.
    /// </summary>
    protected virtual void OnNameChanged() {
        if (NameChanged != null)
            NameChanged(this, System.EventArgs.Empty);

        if (txtName != null)
            txtName.SetText(_playerName);
        photonView.RPC("NameChangedRPC", PhotonTargets.Others, _playerName);
    }

    protected virtual void OnPictureURLChanged() {
        if (PictureURLChanged != null)
            PictureURLChanged(this, System.EventArgs.Empty);
        imgIcon.LoadImage(_picture_url);
        photonView.RPC("PictureURLChangedRPC", PhotonTargets.Others, _picture_url);
    }

    protected virtual void OnMoneyChanged() {
        if (MoneyChanged != null)
            MoneyChanged(this, System.EventArgs.Empty);
        // The label shows the short currency form, while the raw long goes over the network so
        // each receiver formats it itself.
        txtMoney.SetText(MyUtility.toShortCurrency(_money));
        photonView.RPC("MoneyChangedRPC", PhotonTargets.Others, _money);
    }

    /// <summary>
    /// Setting BetMoney only raises the event: it sends no RPC and changes no label.
    /// </summary>
    protected virtual void OnBetMoneyChanged() {
        if (BetMoneyChanged != null)
            BetMoneyChanged(this, System.EventArgs.Empty);
    }

    protected virtual void OnChatMessageChanged() {
        if (ChatMessageChanged != null)
            ChatMessageChanged(this, System.EventArgs.Empty);
        txtChat.SetText(_strChatMessage);

        photonView.RPC("ChatMessageChangedRPC", PhotonTargets.Others, _strChatMessage);
    }

    //PROPERTIES=========================
    public string Name {
        get { return _playerName; }
        set { _playerName = value; OnNameChanged(); }
    }

    public string PictureURL {
        get { return _picture_url; }
        set { _picture_url = value; OnPictureURLChanged(); }
    }

    public long Money {
        get { return _money; }
        set {
            _money = value; OnMoneyChanged();
        }
    }

    public long BetMoney {
        get { return _betmoney; }
        set {
            _betmoney = value; OnBetMoneyChanged();
        }
    }

    public string ChatMessage {
        get { return _strChatMessage; }
        set { _strChatMessage = value; OnChatMessageChanged(); }
    }

    public PhotonPlayer myPlayer {
        get { return _myPlayer; }
        set {
            _myPlayer = value;
        }
    }

    /// <summary>
    /// Profile of the local user, filled only on the owning copy from GlobalVariables.Player.
    /// </summary>
    protected PR_Player player;

    protected float animationStay = 4.0f;
    //===================================

    protected virtual void Started() {
        imgIcon.AssignDefault(iconAvater);

        objCoin.SetActive(false);
        objGem.SetActive(false);
        // Both currency icons are hidden first, so exactly one ends up active: the coin when
        // bIsCoins is true, the gem otherwise.
        if (GlobalVariables.bIsCoins) {
            objCoin.SetActive(true);
        }
        else {
            objGem.SetActive(true);
        }

        if (photonView.isMine) {
            //my player
            myPlayer = PhotonNetwork.player;
            player = GlobalVariables.Player;
            // The seat index comes from the player's Photon custom properties.
            slotIndex = PhotonUtility.GetPlayerProperties<int>(myPlayer, PhotonEnums.Player.SlotIndex);
            // Name and Money are set through their properties, so besides updating the labels they
            // are also sent to the other clients.
            Name = player.name;
            Money = PlayerUtility.GetPlayerCreditsLeft();
            // Loads the own icon directly instead of through PictureURL, so no
            // PictureURLChangedRPC is sent here.
            imgIcon.LoadImage(MyUtility.ProfileIconURL());

            objAvaterInfo.gameObject.SetActive(false);
            Box_MyAvater.instance.Show(this);

            //money animation
            objMoney.Hide();

            // After the internet signal box is shown, the avatar is registered as the main one and
            // CheckActive starts after 2 seconds, repeating every 3 seconds, to refresh the ping
            // label.
            Box_InternetSignal.instance.Show();

            //add this avater to avater manager
            AvaterManager.instance.AssignMainAvater(this);

            //start update connection speed
            InvokeRepeating("CheckActive", 2.0f, 3.0f);
        }
        else {
            //other player
            if (myPlayer == null) {
                // Sent to All, the sender included, but only the owning copy acts on
                // RequestPlayerInfoRPC, and it answers with UpdatePlayerInfoRPC.
                photonView.RPC(PhotonEnums.RPC.RequestPlayerInfoRPC, PhotonTargets.All);
            }
        }

        //for animation
        transform.localScale = new Vector3(0f, 0f, 0f);
        // The scale was just set to zero, so Show grows the avatar from nothing.
        Show();

        btnAvater.AddEventListener(gameObject, "onAvaterClicked", "onSelectionChanged");
    }

    void Start() {
        Started();
    }

    void CheckActive() {
        // Round-trip time of the Photon networking peer, shown in milliseconds.
        txtSpeed.text = PhotonNetwork.networkingPeer.RoundTripTime + " ms";
    }

    private void OnEnable() {
        // Paired with the unsubscribe in OnDisable so a disabled avatar no longer gets refresh
        // events.
        PR_Events.onPlayerRefresh += onPlayerRefresh;
    }

    private void OnDisable() {
        PR_Events.onPlayerRefresh -= onPlayerRefresh;
    }

    private void onPlayerRefresh(bool val) {
        // Acts only on the owning copy whose player is the local user; setting Money here also
        // sends it to the others.
        if (_myPlayer != null && photonView.isMine && _myPlayer.UserId == PhotonNetwork.player.UserId) {
            player = GlobalVariables.Player;
            Money = PlayerUtility.GetPlayerCreditsLeft();
        }
    }

    /// <summary>
    /// Has no isMine check of its own; AvaterManager and UpdatePlayerInfoRPC call it on the owning
    /// copy only.
    /// </summary>
    public void UpdateMyPlayerInfo() {
        player = GlobalVariables.Player;
        Name = player.name;
        Money = PlayerUtility.GetPlayerCreditsLeft();
    }

    protected virtual void Show() {
        // DOTween scales to 1 over 0.5 seconds with an OutQuart ease.
        transform.DOScale(1, 0.5f).SetEase(Ease.OutQuart);

        //emoji = leave scale to 0  
        objEmoji.transform.localScale = Vector3.zero;
        // The "you're here" marker starts hidden on every copy; only the owner's plays
        // ScaleAndHide(3).
        objYoureHere.transform.localScale = Vector3.zero;
        if (photonView.isMine) {
            objYoureHere.ScaleAndHide(3);
        }
    }

    /// <summary>
    /// With a gift selected, the click sends it to this avatar's player; without one, it opens that
    /// player's profile.
    /// </summary>
    void onAvaterClicked() {
        if (GlobalVariables.ingameGift != null) {
            if (photonView.isMine) {
                ToastBox.instance.Show("ID_CantSendToOwnAvater", false);
                return;
            }
            // The recipient's ID comes from the target player's Photon properties.
            string recepientID = PhotonUtility.GetPlayerProperties<string>(myPlayer, PhotonEnums.Player.PlayerID);

            PR_IngameGift.SendGiftToPlayers(GlobalVariables.ingameGift.my_id, recepientID, null);

            // Sent to All, the sender included, so every client plays the gift flying from the
            // local avatar's seat to this one.
            photonView.RPC(PhotonEnums.RPC.SendGiftRPC, PhotonTargets.All,
                AvaterManager.instance.GetMyAvaterPosition(), //send gift animation start position (my avater)
                parentTransform.anchoredPosition3D, GlobalVariables.ingameGift.toJson());
            // Clearing the gift makes the next click open the profile again instead of sending
            // another gift.
            GlobalVariables.ingameGift = null;
        }
        else {
            //show avater information, other players
            if (myPlayer.UserId != PhotonNetwork.player.UserId) {
                // Clicking your own avatar with no gift selected does nothing.
                Box_OtherPlayerProfile.instance.Show(myPlayer.toPRPlayer());
            }
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
        }
    }

    public virtual void UpdatePlayerInfo() {
        if (photonView.isMine) {
            //update my photon custom properties - Badge URL
            string playerBadgeURL = PhotonUtility.GetPlayerProperties<string>(PhotonNetwork.player, PhotonEnums.Player.BadgeURL);
            // Copies badge_url from the profile's key-value data only when the Photon property is
            // still empty, then broadcasts the player to all copies.
            if (string.IsNullOrEmpty(playerBadgeURL)) {
                PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.BadgeURL, GlobalVariables.Player.key_value_data.ParseString("badge_url"));
            }

            //Send RPC to other players
            photonView.RPC("UpdatePlayerInfoRPC", PhotonTargets.All, PhotonNetwork.player);
        }
    }

    /// <summary>
    /// A local call shows the emoji in Box_MyAvater and sends ShowEmojiRPC to Others; there it
    /// comes back with bRemote true and plays on objEmoji. The sound plays on both paths.
    /// </summary>
    public void ShowEmoji(int type, bool bRemote = false) {
        if (!bRemote) {
            Box_MyAvater.instance.ShowEmoji(type);
            photonView.RPC("ShowEmojiRPC", PhotonTargets.Others, type);
        }
        else {
            // The int is both the Emoji enum value and the key for the emoji sound.
            Emoji newEmoji = (Emoji)type;
            objEmoji.Play(newEmoji);
        }
        SoundManager.instance.PlayAudioClip(Box_Emojis.instance.GetEmojiAudio(type), Vector3.zero);
    }

    /// <summary>
    /// A local call only sends the message out; the bubble is drawn only on the remote path, which
    /// shows it and hides it again through ScaleAndHide(4).
    /// </summary>
    public void ShowChatMessage(string message, string sticker_id = "", string sticker_url = "", bool bRemote = false) {
        if (!bRemote) {
            photonView.RPC("ShowChatMessageRPC", PhotonTargets.Others,
                message, sticker_id, sticker_url);
        }
        else {
            objMyTurn.gameObject.SetActive(true);
            objMyTurn.ScaleAndHide(4);

            if (string.IsNullOrEmpty(sticker_url)) {
                // Text in the Zawgyi Myanmar encoding is converted to Unicode before display.
                if (PR_CodeConverter.DetectEncoding(message) == PR_CodeConverter.MyanmarFontType.Zawgyi) {
                    message = PR_CodeConverter.ConvertZawgyiToUnicode(message);
                }

                txtChat.SetText(message);
                objBackMyTurn.SetActive(true);
                imgSticker.gameObject.SetActive(false);
            }
            else {
                // A sticker clears the text, hides the bubble background and shows the placeholder
                // while the sticker URL loads.
                txtChat.SetText(string.Empty);
                objBackMyTurn.SetActive(false);
                imgSticker.gameObject.SetActive(true);
                imgSticker.AssignDefault(placeholderSticker);
                imgSticker.LoadImage(sticker_url);
            }
        }
    }

    //RPC=============
    [PunRPC]
    protected void SendGiftRPC(Vector3 startPos, Vector3 endPos, string strGiftInfo) {
        // ChipsManager animates the gift from startPos to endPos using the gift's JSON.
        ChipsManager.instance.CreateGift(startPos, endPos, strGiftInfo);
    }

    [PunRPC]
    protected virtual void UpdatePlayerInfoRPC(PhotonPlayer player) {
        //save this player reference
        myPlayer = player;

        // The owner also refreshes its name and money, and that sends both again.
        if (photonView.isMine) {
            //update my player info
            UpdateMyPlayerInfo();
        }

        //level badge symbol
        int playerLevelIndex = PhotonUtility.GetPlayerProperties<int>(player, PhotonEnums.Player.LevelIndex);
        _scores = PhotonUtility.GetPlayerProperties<int>(player, PhotonEnums.Player.Scores);

        playerLevelIndex = Mathf.Clamp(playerLevelIndex, 0, IconManager.instance.Badges.Length);

        //Update slot index
        int iSlotIndex = PhotonUtility.GetPlayerProperties<int>(player, PhotonEnums.Player.SlotIndex);
        // Stores the seat from the Photon properties; a slot index outside spawnPoints throws on
        // the next line.
        slotIndex = iSlotIndex;

        Transform spawnPoint = PhotonNetworkManager.instance.spawnPoints[iSlotIndex];

        // Parenting with worldPositionStays false and then zeroing the local position puts the
        // avatar at its seat's origin; parentTransform then gives the gift and chip positions.
        transform.SetParent(spawnPoint, false);
        transform.localPosition = new Vector3(0, 0, 0);

        parentTransform = spawnPoint.GetComponent<RectTransform>();

        //badge
        string badgeURL = PhotonUtility.GetPlayerProperties<string>(player, PhotonEnums.Player.BadgeURL);
        // A non-empty badge URL shows the badge with its placeholder while loading; otherwise only
        // the placeholder is assigned and the badge keeps its active state.
        if (badgeURL != string.Empty) {
            imgBadge.gameObject.SetActive(true);
            imgBadge.AssignDefault(placeholderBadge);
            imgBadge.LoadImage(badgeURL);
        }
        else {
            imgBadge.AssignDefault(placeholderBadge);
        }

        //icon - check if it has fb id
        imgIcon.AssignDefault(iconAvater);
        string fbid = PhotonUtility.GetPlayerProperties<string>(player, PhotonEnums.Player.FacebookID);
        string profileIconURL = PhotonUtility.GetPlayerProperties<string>(player, PhotonEnums.Player.ProfileIconURL);
        // The profile icon URL wins over the Facebook ID; the ID is passed to LoadImage with a
        // second argument of true.
        if (profileIconURL != string.Empty) {
            imgIcon.LoadImage(profileIconURL);
        }
        else if (fbid != string.Empty) {
            imgIcon.LoadImage(fbid, true);
        }
    }

    [PunRPC]
    protected virtual void RequestPlayerInfoRPC() {
        // Only the owning copy answers the request.
        if (photonView.isMine) {
            UpdatePlayerInfo();
        }
    }

    [PunRPC]
    protected void NameChangedRPC(string val) {
        // Receivers write the field and label without sending again.
        _playerName = val;
        if (txtName != null)
            txtName.SetText(_playerName);
    }

    [PunRPC]
    protected void PictureURLChangedRPC(string val) {
        _picture_url = val;
        imgIcon.LoadImage(_picture_url);
    }

    [PunRPC]
    protected void MoneyChangedRPC(long val) {
        _money = val;
        txtMoney.SetText(MyUtility.toShortCurrency(_money));
    }

    [PunRPC]
    protected void BetMoneyChangedRPC(long val) {
        _money = val;
    }

    [PunRPC]
    protected void ChatMessageChangedRPC(string val) {
        _strChatMessage = val;
        txtChat.SetText(val);
    }

    /// <summary>
    /// Comes back into ShowEmoji with bRemote true, so it plays locally and is not sent again.
    /// </summary>
    [PunRPC]
    protected void ShowEmojiRPC(int type) {
        ShowEmoji(type, true);
    }

    [PunRPC]
    protected void ShowChatMessageRPC(string message, string sticker_id = "", string sticker_url = "") {
        // Comes back into ShowChatMessage with bRemote true, so the bubble is drawn locally and
        // the message is not sent again.
        ShowChatMessage(message, sticker_id, sticker_url, true);
    }
}

/// <summary>
/// A 3D avatar model whose head and body materials get textures downloaded from the server.
/// </summary>
public class Avater3D: MonoBehaviour {
    public Animator myAnimator;
    public GameObject baseModel;
    public SkinnedMeshRenderer objHead;
    public SkinnedMeshRenderer objBody;

    Material matHead;
    Material matBody;

    public Transform parentHead;
    public Transform parentNeck;
    public Transform parentLowerPart;

    AvaterComponent avaterComponent;

    void Start() {
        // Renderer.material gives per-renderer material instances, so setting textures later
        // doesn't touch the shared asset; AvaterLoadedFromServer needs this to have run first.
        matHead = objHead.material;
        matBody = objBody.material;
    }

    public void Show(string contentURL) {
        //avater
        gameObject.SetActive(true);
        // Activates first, because a tween on an inactive object would not be seen, then scales to
        // 1 over 0.5 seconds.
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutQuart);
    }

    public void Hide() {
        // The object is deactivated only in onHided, after the shrink tween has finished.
        transform.DOScale(0, 0.5f).SetEase(Ease.OutQuart).OnComplete(onHided);
    }
    private void onHided() {
        gameObject.SetActive(false);
    }

    public void Initialise(AvaterComponent avaterComponent) {
        this.avaterComponent = avaterComponent;
    }

    public void PlayAvaterAnimation(string animationType) {
    }

    /// <summary>
    /// Two or more textures set head then body; one texture goes on both materials; a null or empty
    /// array leaves both materials as they were.
    /// </summary>
    public void AvaterLoadedFromServer(Texture2D[] texArrays) {
        Texture2D texHead = null;
        Texture2D texBody = null;

        if(texArrays != null) {
            if(texArrays.Length >= 2) {
                texHead = texArrays[0];
                texBody = texArrays[1];
            }
            else if(texArrays.Length >= 1) {
                texHead = texArrays[0];
                texBody = null;
            }
        }

        if(texHead != null) {
            matHead.mainTexture = texHead;
            matBody.mainTexture = texBody != null ? texBody : texHead;
        }
    }
}

public class AvaterBase : Photon.MonoBehaviour {
    protected virtual void Started() {

    }
}

/// <summary>
/// Plain data holder for head and body textures, part offsets and part objects; it has no
/// behaviour.
/// </summary>
public class AvaterComponent {
    public Texture2D texHead;
    public Texture2D texBody;

    public Vector3 offsetHead;
    public Vector3 offsetNeck;
    public Vector3 offsetLowerPart;

    public GameObject objHead;
    public GameObject objNeck;
    public GameObject objLowerPart;
}

public class AvaterManager : MonoBehaviour {
    private static AvaterManager s_Instance = null;

    public Avater AIAvater;
    public Avater myAvater;
    public Transform parentAvaters;     //Parent of the avater objects
    public Avater[] avaters;
    public GameObject[] objAvaters;

    #region Instance
    /// <summary>
    /// Lazy scene lookup, cached after the first hit; when no AvaterManager exists it prints a
    /// message and returns null.
    /// </summary>
    public static AvaterManager instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(AvaterManager)) as AvaterManager;

                if (s_Instance == null) {
                    print("Could not locate an AvaterManager object. \n You have to have exactly one AvaterManager in the scene.");
                }
            }

            return s_Instance;
        }
    }
    #endregion

    /// <summary>
    /// Clears the cached reference so a later lookup searches the scene again.
    /// </summary>
    void OnApplicationQuit() {
        // release reference on exit
        s_Instance = null;
    }

    void Start() {
    }

    /// <summary>
    /// Returns the local avatar's seat position, used as the start point of a gift, or zero when no
    /// avatar or seat is assigned.
    /// </summary>
    public Vector3 GetMyAvaterPosition() {
        if (myAvater != null && myAvater.parentTransform != null) {
            return myAvater.parentTransform.anchoredPosition3D;
        }
        else {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Takes the first child of each seat under parentAvaters. Empty seats are skipped without
    /// leaving gaps, so with four seats and two filled the result is [a, b, null, null].
    /// </summary>
    public void GetAllAvatersLeft() {
        objAvaters = new GameObject[parentAvaters.childCount];

        int index = 0;
        foreach (Transform trans in parentAvaters) {
            if (trans.childCount > 0) {
                objAvaters[index] = trans.GetChild(0).gameObject;
                index++;
            }
        }
    }

    /// <summary>
    /// Acts on the local avatar only, and only once it has a Photon player.
    /// </summary>
    public void ShowEmoji(PhotonPlayer emojiPlayer, int type) {
        if (myAvater != null && myAvater.myPlayer != null) {
            myAvater.ShowEmoji(type);
        }
    }

    public void ShowChatMessage(string message) {
        if (myAvater != null && myAvater.myPlayer != null) {
            myAvater.ShowChatMessage(message);
        }
    }

    /// <summary>
    /// ChipsManager recomputes its position from the new main avatar, so it is assigned first.
    /// </summary>
    public void AssignMainAvater(Avater avater) {
        myAvater = avater;
        ChipsManager.instance.AssignMyAvaterPosition();
    }

    public void AssignAvater(int index, Avater avater) {
        avaters[index] = avater;
    }

    public void UpdateMoney() {
        if (myAvater != null && myAvater.myPlayer != null) {
            myAvater.Money = PlayerUtility.GetPlayerCreditsLeft();
        }
    }

    public void UpdatePlayerInfo() {
        if (myAvater != null && myAvater.myPlayer != null) {
            myAvater.UpdateMyPlayerInfo();
        }
    }

    public void DestroyAllAvaters() {
        foreach (GameObject obj in objAvaters)
            Destroy(obj);
    }

    /// <summary>
    /// Ignores -1 and out-of-range indexes; the slot is set to null and the entries after it keep
    /// their indexes.
    /// </summary>
    public void RemoveAvater(int index) {
        if (index != -1 && avaters.Length > index)
            avaters[index] = null;
    }
}

/// <summary>
/// String names for the kinds of synced values.
/// </summary>
public class SyncVariableType {
    public static string PlayerProfile = "player_profile";
    public static string String = "string";
    public static string BoolArray = "bool_array";
    public static string IntArray = "int_array";
}
