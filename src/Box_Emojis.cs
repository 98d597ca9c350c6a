/*
 * Fills the in-game emoji and gift picker. The first Show spawns one button per Emoji value under
 * parentItems. Gifts are requested from the server on each Show until a 200 reply has spawned them
 * under parentGifts. Picking an emoji hides the box and shows it on the local Photon player's
 * avatar. Picking a gift hides the box, shows a prompt and stores the gift in
 * GlobalVariables.ingameGift.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_Emojis : HUDBox
{

    /// <summary>
    /// Each flag is set only once its content is built. The gift flag is set in callbackGifts, so a
    /// failed request leaves it false and the next Show asks again.
    /// </summary>
    bool bInitialised = false;
    bool bInitialisedGifts = false;
    public Transform parentItems;
    public Transform parentGifts;
    /// <summary>
    /// Indexed by Emoji value; GetEmojiAudio returns null when the index is past the end.
    /// </summary>
    public AudioClip[] emojiAudios;
    public Sprite[] emojis;
    private static Box_Emojis s_Instance = null;

    public static Box_Emojis instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Emojis)) as Box_Emojis;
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

    public override void Show()
    {
        base.Show();
        if (!bInitialised)
        {
            // Set before building, so the emoji buttons are spawned only once per object.
            bInitialised = true;
            InitialiseData();
        }
        if (!bInitialisedGifts)
        {
            PR_IngameGift.GetIngameGifts(string.Empty, string.Empty, "updated_at", -1, 0, 20, callbackGifts);
        }
    }

    public AudioClip GetEmojiAudio(int index)
    {
        if (emojiAudios.Length <= index)
        {
            return null;
        }
        return emojiAudios[index];
    }

    void InitialiseData()
    {
        // The loop covers the 32 Emoji values before Max (Emoji.cs), so each spawned button needs a
        // matching sprite in emojis.
        for (int i = 0; i < (int)Emoji.Max; i++)
        {
            btnEmoji btn = SpawnManager.instance.SpawnBtnEmoji();
            btn.Initialise(this.gameObject, (Emoji)i, emojis[i]);
            // SetParent with false keeps the button's local layout values, and the scale is reset
            // so each button renders at unit size.
            btn.transform.SetParent(parentItems, false);
            btn.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void InitialiseGifts(JArray dataList)
    {

        foreach (JObject obj in dataList)
        {
            // Each JSON object becomes a PR_IngameGift, which is handed to its button.
            PR_IngameGift item = new PR_IngameGift(obj);
            btnGift btn = SpawnManager.instance.SpawnBtnGift();
            btn.Initialise(this.gameObject, item);
            btn.transform.SetParent(parentGifts, false);
            btn.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void onEmojiClicked(int emojiType)
    {
        Hide();
        AvaterManager.instance.ShowEmoji(PhotonNetwork.player, emojiType);
    }

    void onGiftClicked(PR_IngameGift ingameGift)
    {
        this.Hide();
        ToastBox.instance.Show("ID_TapFriendToSendGift");
        GlobalVariables.ingameGift = ingameGift;
    }

    protected virtual int callbackGifts(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            JArray dataList = PR_Resource.LoadJDataArray(www.text, out responseCode);
            if (responseCode == 200)
            {
                InitialiseGifts(dataList);
                bInitialisedGifts = true;
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1);
            }
        }
        else
        {
            // The raw error goes to the log only in non-release builds, but the message box shows
            // it in every build.
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }
            UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1);
        }

        return 0;

    }


}
